/*
 * Command-line front end for a JIRA SOAP service. Main reads the config directory from "/cfgpath"
 * and loads the user settings. It then either shows a settings form ("/c") or connects, logs in
 * and runs the ticket commands in a fixed order: create, attach files, attach Base64 data, search.
 * Outcomes are written to standard output as XML through XmlSerilizer, and Run turns any exception
 * into such an error result and ends the process with exit code 1. With no arguments at all, only
 * the usage text is printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using JiraConsoleApplication.JIRAServiceReference;
using System.IO;
using VelriTor;
using JiraConsoleApplication.Core;

namespace JiraConsoleApplication
  {
  static class Program
    {
    /// <summary>
    /// Values stored in RemoteResult.Value; CritError is also the exit code used by Run when a step
    /// fails.
    /// </summary>
    public enum ErrorLevels
      {
      OK = 0,
      CritError = 1
      }

    public const string c_jiraConfigFile = "jiraconfig.xml";
    public static string _strConfigPath = string.Empty;
    public static JiraUser _jiraUser = null;
    /// <summary>
    /// Separator between a command and its values, as in "/createticket|Summary|Text".
    /// </summary>
    private const char _splitSymbol = '|';
    /// <summary>
    /// Created once the endpoint is known; every later SOAP call goes through it.
    /// </summary>
    public static JiraSoapServiceClient client = null;
    /// <summary>
    /// Token returned by login and passed as the first argument of every later service call.
    /// </summary>
    static string _strLoginToken = string.Empty;
    [STAThread]
    static void Main(string[] args)
      {
      string v = string.Empty;

      #region processing "/cfgpath" skipping substring
      if( (args != null) &&
          (args.Length > 0) )
        {
        string[] result;

        // Example: "/cfgpath|D:\cfg" gives "D:\cfg", and the check below appends a backslash,
        // giving "D:\cfg\".
        if( (v = args.FirstOrDefault( s => s.ToLower().StartsWith( "/cfgpath" ) )) != null )
          {
          result = ProcessArguments( v );
          if( (result != null) &&
              (result.Length > 0) )
            _strConfigPath = result[ 0 ];

          if( _strConfigPath.EndsWith( "\\" ) == false )
            _strConfigPath += "\\";
          }

        if( string.IsNullOrEmpty( _strConfigPath ) )
          {
          /// if /cfgpath parameter missed - then current
          //  directory is the directory with config file.

          _strConfigPath = Environment.CurrentDirectory;
          }
        #endregion
        // Load resolves the file against _strConfigPath, so this call must follow the path setup
        // above.
        _jiraUser = ConfigService.Load( c_jiraConfigFile );
        // "/c" must match a whole argument, ignoring case; on this branch no service call is made.
        if( (args.FirstOrDefault( s => s.ToLower() == "/c" )) != null )
          {
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault( false );
          using( ConfigForm f = new ConfigForm() )
            {
            // The form is pre-filled only when a configuration was loaded; a null configuration
            // opens it empty.
            if( _jiraUser != null )
              {
              f.User = _jiraUser.Name;
              f.Password = _jiraUser.Password;
              f.EndPoint = _jiraUser.EndPoint;
              f.AddProject( _jiraUser.Project, _jiraUser.ProjectName );
              }
            // Blocks until the form closes; the XML written after it reports OK or CritError
            // depending on f.IsOK.
            Application.Run( f );
            /// if form closed with OK - there will be configure-result information.
            Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
            {
            Error = "" ,
            ResultKey = "" ,
            Value = f.IsOK ? (int)ErrorLevels.OK : (int)ErrorLevels.CritError
            } ) );
            }
          }
        else
          {
          /// first step 
          /// processing endpoint
          if( (_jiraUser != null) && string.IsNullOrEmpty( _jiraUser.EndPoint ) ) _jiraUser.EndPoint = "http://localhost:8080/rpc/soap/jirasoapservice-v2";
          // Because a null configuration skips client creation, the null check below must come
          // before any use of client; a failure while creating the client ends the process through
          // Run.
          if( (_jiraUser != null) &&
              (string.IsNullOrEmpty( _jiraUser.EndPoint ) == false) )
            {
            Run( () => client = JIRAServiceBinding.CreateClient( _jiraUser ) );
            }

          /// checking configuration
          if( _jiraUser == null )
            {
            Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
            {
            Error = "Jira Configuration file wasn't loaded" ,
            ResultKey = "" ,
            Value = (int)Program.ErrorLevels.CritError
            } ) );
            }
          else
            {
            /// next step - normalizing config.
            ConfigService.Save( c_jiraConfigFile, _jiraUser );

            /// nexgt step - login in JIRA.
            Run( () => _strLoginToken = client.login( _jiraUser.Name, _jiraUser.Password ) );
            // Holds the issue created by "/createticket"; when set, its key replaces the key given
            // in every attachment command.
            var riResult = default( RemoteIssue );

            #region "/createticket"
            // Only the first "/createticket" argument is used. It needs exactly two values after
            // the command, a summary and a description; otherwise an error result is written and
            // Main returns before attachments or search run.
            if( (v = args.FirstOrDefault( s => s.ToLower().StartsWith( "/createticket" ) )) != null )
              {
              result = ProcessArguments( v );
              if( (result != null) &&
                  (result.Length == 2) )
                {
                string summary = result[ 0 ];
                string description = result[ 1 ];

                // The configured user is both reporter and assignee, and the due date is the
                // current local time.
                RemoteIssue ri = new RemoteIssue();
                ri.reporter = _jiraUser.Name;
                ri.assignee = _jiraUser.Name;
                ri.project = _jiraUser.Project;
                ri.type = "3";  // 3 is "Task"
                ri.summary = summary;
                ri.priority = "3";
                ri.duedate = DateTime.Now;
                ri.environment = "";
                ri.description = description;

                Run( () => riResult = client.createIssue( _strLoginToken, ri ) );
                }
              else
                {
                Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
                {
                Error = "createticket: Wrong parameters" ,
                ResultKey = "" ,
                Value = (int)Program.ErrorLevels.CritError
                } ) );
                return;
                }
              }
            #endregion

            #region "/addattachment"
            // The '|' appended to the prefix keeps "/addattachmentbase64|..." arguments out of
            // this loop. Each matching argument is handled in order, one service call per
            // argument.
            var attachmentsFiles = args.Where( a => a.ToLower().StartsWith( "/addattachment" + _splitSymbol ) );
            if( attachmentsFiles != null )
              {
              foreach( var af in attachmentsFiles )
                {
                // Example: "/addattachment||c:\TA\ta1.fbr" gives ["", "c:\TA\ta1.fbr"]; the empty
                // key is accepted only when a ticket was created above. The file is read whole and
                // sent under its bare file name.
                string[] parameters = ProcessArguments( af );

                /// check - be sure, that parameters.Length == 2 
                ///  and in file exists issue or we have parameters with issue string.
                if( (parameters != null) &&
                    (parameters.Length == 2) &&
                    ((riResult != null) || string.IsNullOrEmpty( parameters[ 0 ] ) == false) )
                  {
                  Run( () => client.addBase64EncodedAttachmentsToIssue(
                                                             _strLoginToken,
                                                             (riResult == null) ? (parameters[ 0 ]) : (riResult.key),
                                                             new string[] { Path.GetFileName( parameters[ 1 ] ) },
                                                             new string[] { Convert.ToBase64String( File.ReadAllBytes( parameters[ 1 ] ) ) }
                                                             ) );
                  }
                }
              }
            #endregion
            #region "/addattachmentbase64"
            attachmentsFiles = args.Where( a => a.ToLower().StartsWith( "/addattachmentbase64" + _splitSymbol ) );
            if( attachmentsFiles != null )
              {
              foreach( var af in attachmentsFiles )
                {
                // Here the three values are the issue key, a file path used only for its name
                // part, and content that is already Base64-encoded, which is passed on unchanged.
                string[] parameters = ProcessArguments( af );

                /// check - be sure, that parameters.Length == 3 
                ///  and in file exists issue or we have parameters with issue string.

                if( (parameters != null) &&
                    (parameters.Length == 3) &&
                    ((riResult != null) || string.IsNullOrEmpty( parameters[ 0 ] ) == false) )
                  Run( () => client.addBase64EncodedAttachmentsToIssue(
                                                             _strLoginToken,
                                                             (riResult == null) ? (parameters[ 0 ]) : (riResult.key),
                                                             new string[] { Path.GetFileName( parameters[ 1 ] ) },
                                                             new string[] { parameters[2] }
                                                             ) );
                }
              }
            #endregion

            #region "/searchticket"
            // Example: "/searchticket|" gives [""], and since every summary contains the empty
            // string, all fetched issues are listed.
            if( (v = args.FirstOrDefault( s => s.ToLower().StartsWith( "/searchticket" ) )) != null )
              {
              result = ProcessArguments( v );
              if( (result != null) &&
                  (result.Length == 1) )
                {
                RemoteIssue[] remoteIssues = null;

                // The query asks for at most 100 issues of the configured project; the summary
                // filter is applied afterwards in memory and is case-sensitive.
                Run( () =>
                      remoteIssues = client.getIssuesFromJqlSearch( _strLoginToken, string.Format( "project = {0}", _jiraUser.Project ), 100 ) );

                if( (remoteIssues != null) &&
                    (remoteIssues.Length > 0) )
                  {
                  Console.Out.Write( XmlSerilizer.GetXML<RemoteTickets>(
                            new RemoteTickets()
                            {
                            items = ((from p in remoteIssues
                                      where p.summary.IndexOf( result[ 0 ] ) != -1
                                      select new RemoteTicket()
                            {
                            Key = p.key ,
                            Name = p.summary
                            })).DefaultIfEmpty().ToArray()
                            } ) );
                  }
                else
                  {
                  /// empty result
                  Console.Out.Write( XmlSerilizer.GetXML<RemoteTickets>( new RemoteTickets() ) );
                  }
                }
              else
                Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
                  {
                  Error = "searchticket: Wrong parameters" ,
                  ResultKey = "" ,
                  Value = (int)Program.ErrorLevels.CritError
                  } ) );
              }
            #endregion
            else
              {
              // Reached only when no "/searchticket" argument is present; it reports success and
              // includes the created ticket key when there is one.
              if( riResult == null )
                Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
                  {
                  Error = "" ,
                  ResultKey = "" ,
                  Value = (int)Program.ErrorLevels.OK
                  } ) );
              else
                Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
                  {
                  Error = "" ,
                  ResultKey = riResult.key ,
                  Value = (int)Program.ErrorLevels.OK
                  } ) );
              }
            }
          }
        }
      else
        {
        // Prints the version taken from the executing assembly, the company name and example
        // command lines; nothing is loaded or sent on this path.
        Console.Out.WriteLine(
            string.Format( "JIRA Integration Tool [Version {0}].", Assembly.GetExecutingAssembly().GetName().Version )
            );
        Console.Out.WriteLine( string.Format( "Copyright (c) 2009 {0}. All rights reserved.", GetCompany() ) );
        Console.Out.WriteLine( "\r\nThe syntax of commands:\r\n" );


        Console.Out.WriteLine( "Creating ticket with multiple attachments" );
        Console.Out.WriteLine( @"""/createticket|Test Subject|Test Description"" ""/addattachment||c:\TA\ta1.fbr"" ""/addattachment||c:\TA\ta2.fbr""" );

        Console.Out.WriteLine( "\r\nAdd attachments to existing ticket" );
        Console.Out.WriteLine( @"""/addattachment|Ticket123|c:\TA\ta1.fbr"" ""/addattachment|Ticket123|c:\TA\ta2.fbr""" );

        Console.Out.WriteLine( "\r\nSearch all tickets" );
        Console.Out.WriteLine( @"""/searchticket|""" );
        }
      }

    /// <summary>
    /// Runs one step. On any exception it writes the exception message as a CritError result and
    /// exits with code 1, so later steps in Main never run after a failed call.
    /// </summary>
    static void Run(
      Action action
      )
      {
      try
        {
        action();
        }
      catch( Exception e )
        {
        Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
          {
          Error = e.Message ,
          ResultKey = "" ,
          Value = (int)Program.ErrorLevels.CritError
          } ) );

        Environment.Exit( (int)Program.ErrorLevels.CritError );
        }
      }

    /// <summary>
    /// Reads the company name from the assembly's AssemblyCompanyAttribute, returning an empty
    /// string when the attribute is absent.
    /// </summary>
    static string GetCompany()
      {
      object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyCompanyAttribute ), false );
      if( attributes.Length == 0 )
        {
        return "";
        }
      return ((AssemblyCompanyAttribute)attributes[ 0 ]).Company;
      }
    /// <summary>
    /// Behaves like the other Run overload, but it reports the given message instead of the
    /// exception text.
    /// </summary>
    static void Run(
      Action action ,
      string message
      )
      {
      try
        {
        action();
        }
      catch
        {
        Console.Out.Write( XmlSerilizer.GetXML<RemoteResult>( new RemoteResult()
          {
          Error = message ,
          ResultKey = "" ,
          Value = (int)Program.ErrorLevels.CritError
          } ) );

        Environment.Exit( (int)Program.ErrorLevels.CritError );
        }
      }
    /// <summary>
    /// Drops one trailing double quote, splits on '|' and discards the command name, so
    /// "/createticket|A|B" becomes ["A", "B"]. An argument with no '|' gives an empty array.
    /// </summary>
    static string[] ProcessArguments( string arg )
      {
      if( arg.EndsWith( @"""" ) ) /// processing quotes.
        arg = arg.Remove( arg.Length - 1 );
      string[] result = arg.Split( new char[] { _splitSymbol } );
      return result.Skip( 1 ).ToArray();
      }
    }
  }
