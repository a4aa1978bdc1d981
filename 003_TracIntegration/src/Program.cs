/*
 * Runs a command-line client for a Trac server and reports every outcome as XML written to
 * standard output, where Value 0 means success and 1 means failure. Main first loads the stored
 * user settings. It then either shows a settings form (/c) or builds a client from those settings
 * and handles the switches in a fixed order: create a ticket, add file attachments, add base64
 * attachments, then search. Each switch is one argument whose fields are separated by '|', and
 * ProcessArguments cuts out the fields after the switch name. Remote calls go through Run, which
 * turns any exception into an error result and ends the process with exit code 1.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using System.Linq;
using TracIntegration.Core;
using VelriTor;


using System.Collections.Generic;

namespace TracIntegration
{
    static class Program
    {
        /// <summary>
        /// Set from the first /cfgpath field, with a trailing backslash added, or else from the
        /// current directory, which gets no backslash added.
        /// </summary>
        public static string _strConfigPath = String.Empty;
        public const string c_tracConfigFile = "tracconfig.xml";
        /// <summary>
        /// Null when the settings file could not be loaded; otherwise it supplies the connection
        /// details and the default ticket fields.
        /// </summary>
        public static TracUser _tracUser = null;
        /// <summary>
        /// Assigned only in Main, and only when the loaded settings have a non-empty EndPoint.
        /// </summary>
        private static ITracXmlRpc _client = null;

        /// <summary>
        /// Separates a switch name from its fields, so a field value cannot itself contain this
        /// character.
        /// </summary>
        const char _splitSymbol = '|';

        [STAThread]
        static void Main(string[] args)
        {
            string strParam = String.Empty;
            if (args != null && args.Length > 0)
            {
                // Switches are matched by a case-insensitive prefix and only the first match is
                // used; the fields keep their original case because only the test lowercases the
                // text.
                if ((strParam = args.FirstOrDefault(s => s.ToLower().StartsWith("/cfgpath"))) != null)
                {
                    // Example: "/cfgpath|D:\conf" gives the fields ["D:\conf"], and the path
                    // becomes "D:\conf\".
                    string[] parameters = Program.ProcessArguments(strParam);
                    if (parameters != null && parameters.Length > 0) Program._strConfigPath = parameters[0];

                    if (!Program._strConfigPath.EndsWith(@"\")) Program._strConfigPath += @"\";
                }
                if (String.IsNullOrEmpty(Program._strConfigPath))
                {
                    Program._strConfigPath = Environment.CurrentDirectory;
                }

                // Loaded before the mode is chosen, so the form mode and the command mode both
                // start from the stored values.
                Program._tracUser = ConfigService.Load(Program.c_tracConfigFile);

                // Only an argument exactly equal to "/c" (any case) selects the form mode, and all
                // the other switches are then ignored.
                if (args.FirstOrDefault(s => s.ToLower() == "/c") != null)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);


                    using (ConfigForm configForm = new ConfigForm())
                    {
                        // The form is prefilled only when the settings loaded; otherwise it opens
                        // with empty fields.
                        if (Program._tracUser != null)
                        {
                            configForm.User = _tracUser.Name;
                            configForm.Password = _tracUser.Password;
                            configForm.EndPoint = _tracUser.EndPoint;
                            configForm.Project = _tracUser.Project;
                            configForm.Version = _tracUser.Version;
                            configForm.Milestone = _tracUser.Milestone;
                            configForm.Type = _tracUser.Type;
                            configForm.Priority = _tracUser.Priority;
                            configForm.Severity = _tracUser.Severity;
                        }

                        // Blocks until the form closes, so IsOK is read only after the user has
                        // finished.
                        Application.Run(configForm);

                        Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                        {
                            Error = "",
                            ResultKey = "",
                            Value = configForm.IsOK ? 0 : 1
                        }));
                    }
                }
                else
                {
                    // If CreateTracService throws, Run exits before the Save call, so the settings
                    // are written back only after a client was built.
                    if (Program._tracUser != null && (!String.IsNullOrEmpty(Program._tracUser.EndPoint)))
                    {
                        Program.Run(() => Program._client = TracService.CreateTracService(Program._tracUser));
                        ConfigService.Save(Program.c_tracConfigFile, _tracUser);
                    }
                    // Check config
                    if (Program._tracUser == null)
                    {
                        // Main returns normally here, so the process exit code stays 0 and only
                        // Value 1 signals the failure.
                        Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                        {
                            Error = "Trac Configuration file wasn't loaded",
                            ResultKey = "",
                            Value = 1
                        }));

                        return;
                    }


                    // These two values are shared by both attachment loops and by the final
                    // result, and they decide where attachments go.
                    bool bTicketCreated = false;
                    string strTicketID = String.Empty;
                    if ((strParam = args.FirstOrDefault(s => s.ToLower().StartsWith("/createticket"))) != null)
                    {
                        string[] parameters = Program.ProcessArguments(strParam);
                        // Exactly two fields are required. "/createticket|A|B" works, but a '|'
                        // inside the subject or description yields more fields and takes the error
                        // branch.
                        if (parameters != null && parameters.Length == 2)
                        {
                            string strSubject = parameters[0];
                            string strDescription = parameters[1];
                            // Settings that are null become empty strings, while cc, comment and
                            // keywords are always sent empty.
                            TicketAttributes attributes = new TracIntegration.Core.TicketAttributes()
                            {
                                cc = "",
                                comment = "",
                                keywords = "",
                                component = Program._tracUser.Project ?? "",
                                milestone = Program._tracUser.Milestone ?? "",
                                type = Program._tracUser.Type ?? "",
                                severity = Program._tracUser.Severity ?? "",
                                version = Program._tracUser.Version ?? "",
                                priority = Program._tracUser.Priority ?? ""
                            };

                            // The returned versions are discarded; if this call throws, Run ends
                            // the process before any ticket is created.
                            Program.Run(() => Program._client.GetVersions());
                            // The new ticket id is kept as text for the attachments and for
                            // ResultKey in the final result.
                            Program.Run(() => strTicketID = Program._client.TicketCreate(strSubject, strDescription, attributes).ToString());

                            bTicketCreated = true;
                        }
                        else
                        {
                            Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                            {
                                Error = "createticket: Wrong parameters",
                                ResultKey = "",
                                Value = 1
                            }));

                            return;
                        }
                    }

                    // The prefix includes the separator, so "/addattachmentbase64|..." does not
                    // match here because 'b' follows "/addattachment" instead of '|'.
                    var attachments = args.Where(a => a.ToLower().StartsWith("/addattachment" + Program._splitSymbol));
                    if (attachments != null)
                    {
                        foreach (var attachment in attachments)
                        {
                            string[] parameters = Program.ProcessArguments(attachment);
                            // Each argument needs two fields, the ticket id and the local path. An
                            // empty id is accepted only when a ticket was created in this run, and
                            // arguments that fail the check are skipped without any output.
                            if (parameters != null && parameters.Length == 2 && (bTicketCreated || (!String.IsNullOrEmpty(parameters[0]))))
                            {
                                // A ticket created in this run takes every attachment; otherwise
                                // each goes to the ticket named in its own id field. int.Parse
                                // throws on a non-numeric id, and Run then reports the error and
                                // exits.
                                string strID = bTicketCreated ? strTicketID : parameters[0];
                                // Only the bare file name is sent as the attachment name, while
                                // the full path is used to read the bytes; a read failure is
                                // reported through Run.
                                string fileName = Path.GetFileName(parameters[1]);
                                Program.Run(() => Program._client.PutAttachment(int.Parse(strID), fileName, "", 
                                    File.ReadAllBytes(parameters[1]), 
                                    false));
                            }
                            else continue;
                        }
                    }

                    // This form carries three fields: the ticket id, a file name, and the file
                    // content in base64.
                    attachments = args.Where(a => a.ToLower().StartsWith("/addattachmentbase64" + Program._splitSymbol));
                    if (attachments != null)
                    {
                        foreach (var attachment in attachments)
                        {
                            string[] parameters = Program.ProcessArguments(attachment);
                            // As with file attachments, arguments with the wrong field count or an
                            // empty id and no new ticket are skipped without any output.
                            if (parameters != null && parameters.Length == 3 && (bTicketCreated || (!String.IsNullOrEmpty(parameters[0]))))
                            {
                                string strID = bTicketCreated ? strTicketID : parameters[0];
                                // Any directory part is stripped from the given name; malformed
                                // base64 throws inside Run and ends the process with an error
                                // result.
                                string fileName = Path.GetFileName(parameters[1]);
                                Program.Run(() => Program._client.PutAttachment(int.Parse(strID), fileName, "",
                                    Convert.FromBase64String(parameters[2]),
                                    false));
                            }
                            else continue;
                        }
                    }

                    // When a search is requested, only the ticket list (or its error) is printed.
                    // The id of a ticket created in the same run is not reported.
                    if ((strParam = args.FirstOrDefault(s => s.ToLower().StartsWith("/searchticket"))) != null)
                    {
                        string[] parameters = Program.ProcessArguments(strParam);
                        // "/searchticket" alone yields zero fields and fails this check, while
                        // "/searchticket|" yields one empty field and uses the default query.
                        if (parameters != null && parameters.Length == 1)
                        {
                            string strQuery = parameters[0];
                            int[] ticketIds = null;
                            if (String.IsNullOrEmpty(strQuery)) strQuery = "status!=closed";
                            Program.Run(() => ticketIds = Program._client.TicketQuery(strQuery));
                            if (ticketIds != null && ticketIds.Length > 0)
                            {
                                // The signatures and the tickets are built in the same order, so
                                // index i pairs each call result with its ticket entry.
                                List<Signature> sigs = new List<Signature>();
                                List<RemoteTicket> tickets = new List<RemoteTicket>();
                                for (int i = 0; i < ticketIds.Length; i++)
                                {
                                    sigs.Add(new Signature("ticket.get", ticketIds[i]));
                                    tickets.Add(new RemoteTicket
                                    {
                                        Key = ticketIds[i].ToString(),
                                        Name = string.Empty
                                    });
                                }

                                List<CookComputing.XmlRpc.XmlRpcStruct> values = new List<CookComputing.XmlRpc.XmlRpcStruct>();
                                try
                                {
                                    // One round trip fetches every ticket. Under the XML-RPC
                                    // multicall convention each successful result is wrapped in a
                                    // one-element array, so [0] unwraps it and element 3 of the
                                    // reply is read as the attribute struct.
                                    object[] objs = Program._client.SystemMultiCall(sigs.ToArray());
                                    foreach (object obj in objs)
                                    {
                                        object obj1 = ((object[])(obj))[0];
                                        values.Add((CookComputing.XmlRpc.XmlRpcStruct)((object[])(obj1))[3]);
                                    }
                                    // Relies on the results coming back in the same order as the
                                    // signatures; a cast failure or a missing "summary" key falls
                                    // into the catch below.
                                    for (int i = 0; i < ticketIds.Length; i++)
                                    {
                                        tickets[i].Name = values[i]["summary"].ToString();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Reports the error in the same way Run does, including exit
                                    // code 1.
                                    Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                                    {
                                        Error = ex.Message,
                                        ResultKey = "",
                                        Value = 1
                                    }));
                                    Environment.Exit(1);
                                }

                                // Each ticket is written with its id as Key and its summary as
                                // Name.
                                Console.Out.Write(XmlSerilizer.GetXML<RemoteTickets>(new RemoteTickets()
                                {
                                    items = tickets.DefaultIfEmpty().ToArray()
                                }));
                            }
                            else
                            {
                                // A query that matches no tickets produces an empty ticket list
                                // instead of an error.
                                Console.Out.Write(XmlSerilizer.GetXML<RemoteTickets>(new RemoteTickets()));
                            }
                        }
                        else
                        {
                            // No explicit exit is needed because nothing else runs after this, but
                            // the exit code stays 0.
                            Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                            {
                                Error = "searchticket: Wrong parameters",
                                ResultKey = "",
                                Value = 1
                            }));
                        }
                    }
                    else
                    {
                        // Without a search, the result reports the new ticket id in ResultKey. If
                        // no ticket was created, ResultKey stays empty.
                        if (!bTicketCreated)
                        {
                            // Reached when only attachments or /cfgpath were given; success with
                            // an empty ResultKey.
                            Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                            {
                                Error = "",
                                ResultKey = "",
                                Value = 0
                            }));
                        }
                        else
                        {
                            Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                            {
                                Error = "",
                                ResultKey = strTicketID,
                                Value = 0
                            }));
                        }
                    }
                }
            }
            else
            {
                // The version comes from the executing assembly's name, so it follows the assembly
                // version attribute.
                Console.Out.WriteLine(String.Format("Trac Integration Tool [Version {0}].", Assembly.GetExecutingAssembly().GetName().Version));
                Console.Out.WriteLine(String.Format("Copyright (c) 2010 {0}. All rights reserved.", Program.GetCompany()));
                Console.Out.WriteLine("\r\nThe syntax of commands:\r\n");

                Console.Out.WriteLine("Creating ticket with multiple attachments");
                Console.Out.WriteLine("\"/createticket|Test Subject|Test Description\" "
                    + "\"/addattachment||c:\\TA\\ta1.fbr\" "
                    + "\"/addattachment||c:\\TA\\ta2.fbr\"");

                Console.Out.WriteLine("\r\nAdd attachments to existing ticket");
                Console.Out.WriteLine("\"/addattachment|Ticket123|c:\\TA\\ta1.fbr\" "
                    + "\"/addattachment|Ticket123|c:\\TA\\ta2.fbr\"");

                Console.Out.WriteLine("\r\nSearch all tickets listing of bugs for a given query (Example: status!=closed )");
                Console.Out.WriteLine("\"/searchticket|description!=testdescription\"");
            }
        }


        /// <summary>
        /// Runs one step and, on any exception, writes the exception message as an error result and
        /// terminates with exit code 1, so callers never see the exception and code after a failed
        /// call never runs.
        /// </summary>
        public static void Run(Action action)
        {
            try { action.Invoke(); }
            catch (Exception ex)
            {
                Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                {
                    Error = ex.Message,
                    ResultKey = "",
                    Value = 1
                }));
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Reads the first AssemblyCompanyAttribute on the executing assembly, or returns an empty
        /// string when there is none.
        /// </summary>
        private static string GetCompany()
        {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyCompanyAttribute)attributes[0]).Company;
        }

        /// <summary>
        /// Same as the other Run, except that the given fixed message replaces the exception text
        /// in the error result.
        /// </summary>
        public static void Run(Action action, string message)
        {
            try { action.Invoke(); }
            catch
            {
                Console.Out.Write(XmlSerilizer.GetXML<RemoteResult>(new RemoteResult()
                {
                    Error = message,
                    ResultKey = "",
                    Value = 1
                }));
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Turns one switch argument into its fields by splitting on '|' and dropping the switch
        /// name.
        /// </summary>
        private static string[] ProcessArguments(string arg)
        {
            // Removes one trailing quote so that a quoted argument ending in '"' does not leave
            // the quote in its last field.
            if (arg.EndsWith("\"")) arg = arg.Remove(arg.Length - 1);
            var parameters = arg.Split(new char[] { Program._splitSymbol});
            // Example: "/addattachment||c:\TA\ta1.fbr" splits into ["/addattachment", "",
            // "c:\TA\ta1.fbr"] and returns ["", "c:\TA\ta1.fbr"]; text without any '|' returns an
            // empty array.
            return parameters.Skip(1).ToArray();
        }
    }
}
