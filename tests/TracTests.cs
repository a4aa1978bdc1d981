/*
 * Runs TracIntegration.exe as a separate process against the XML-RPC server TracStub starts, with
 * login trac/secret and versions 1.0 and 2.0. xUnit builds a new instance per test, so each test
 * gets a fresh folder whose tracconfig.xml names component printing, version 2.0, type defect and
 * priority major. Run passes the expected exit code to Harness.Result, and Search turns the listed
 * items into Key:Name strings. The settings test drives the form through
 * Harness.RunSettingsWindow.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TracIntegration.Core;
using Xunit;

namespace Tests
{
    public sealed class TracStub : StubServer
    {
        public TracStub() : base("trac_xmlrpc_stub.py", "--user trac --password secret --versions 1.0,2.0")
        {
        }
    }

    /// <summary>TracIntegration.exe run as a process against the Trac stand-in.</summary>
    public class TracTests : IClassFixture<TracStub>
    {
        private const string Exe = "TracIntegration.exe";
        private readonly TracStub _trac;
        private readonly string _folder = Harness.NewFolder();

        public TracTests(TracStub trac)
        {
            _trac = trac;
            WriteConfig(_folder, "secret");
        }

        private void WriteConfig(string folder, string password)
        {
            // Milestone and Severity are not written. The four ticket defaults given here are the
            // ones the create test later searches for.
            new XElement("TracUser", new XElement("Name", "trac"), new XElement("Password", password),
                new XElement("EndPoint", "http://127.0.0.1:" + _trac.Port + "/login/xmlrpc"), new XElement("Project", "printing"),
                new XElement("Version", "2.0"), new XElement("Type", "defect"), new XElement("Priority", "major"))
                .Save(Path.Combine(folder, "tracconfig.xml"));
        }

        private XElement Run(int exitCode, params string[] args)
        {
            return Harness.Result(Exe, _folder, exitCode, args);
        }

        private string[] Search(string query)
        {
            XElement items = Run(0, "/searchticket|" + query).Element("items");
            // A result with no items element gives an empty array, so a query that matches
            // nothing, such as status=closed, can be checked with Assert.Empty.
            return items == null ? new string[0] : items.Elements().Select(t => (string)t.Attribute("Key") + ":" + (string)t.Attribute("Name")).ToArray();
        }

        private string CreateTicket(string subject)
        {
            // The ticket number comes back as a string in ResultKey and serves both as the
            // attachment key and in Key:Name matches.
            return (string)Run(0, "/createticket|" + subject + "|Description").Attribute("ResultKey");
        }

        [Fact]
        public void NoArgumentsPrintsUsage()
        {
            string usage = Harness.Run(Exe, _folder).Item2;
            Assert.Contains("Trac Integration Tool [Version 1.0.0.0]", usage);
            Assert.Contains("\"/searchticket|description!=testdescription\"", usage);
        }

        [Fact]
        public void SettingsWindowSavesOnOk()
        {
            string folder = Harness.NewFolder();
            string[] fields = { "User", "Password", "EndPoint", "Project", "Version", "Milestone", "Type", "Priority", "Severity" };
            string output = Harness.RunSettingsWindow(typeof(TracUser).Assembly, folder, form =>
            {
                // Each field gets its own name plus " value", such as "User value", so a value
                // saved under the wrong element shows up in the comparison.
                foreach (string field in fields) Harness.Set(form, field, field + " value");
                form.AcceptButton.PerformClick();
            });
            Assert.Equal("0", (string)XElement.Parse(output).Attribute("Value"));
            XElement saved = XElement.Load(Path.Combine(folder, "tracconfig.xml"));
            // The element saved for User is Name, hence the Replace; the other eight fields are
            // saved under their own names.
            Assert.Equal(fields.Select(f => f + " value"), fields.Select(f => saved.Element(f.Replace("User", "Name")).Value));
        }

        [Fact]
        public void CreateTicketUsesStoredDefaultsAndTakesAttachments()
        {
            string file = Path.Combine(_folder, "trace.bin");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3, 250 });
            XElement result = Run(0, "/createticket|Paper jam|Tray 2 jams", "/addattachment||" + file,
                "/addattachmentbase64||dir/note.txt|" + Convert.ToBase64String(new byte[] { 104, 105 }));
            string id = (string)result.Attribute("ResultKey");
            Assert.Equal("0", (string)result.Attribute("Value"));
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, File.ReadAllBytes(Path.Combine(_trac.Attachments, id, "trace.bin")));
            Assert.Equal("hi", File.ReadAllText(Path.Combine(_trac.Attachments, id, "note.txt")));
            // The query uses Trac's field=value pairs joined by ampersands. Finding the new ticket
            // under all four config defaults shows they were applied at creation.
            Assert.Contains(id + ":Paper jam", Search("component=printing&version=2.0&type=defect&priority=major"));
        }

        [Fact]
        public void AttachmentsGoToTheTicketsNamed()
        {
            string first = CreateTicket("First"), second = CreateTicket("Second");
            string file = Path.Combine(_folder, "log.txt");
            File.WriteAllText(file, "log");
            XElement result = Run(0, "/addattachment|" + first + "|" + file,
                "/addattachmentbase64|" + second + "|x.txt|" + Convert.ToBase64String(new byte[] { 7 }));
            Assert.Equal("0", (string)result.Attribute("Value"));
            Assert.Equal("log", File.ReadAllText(Path.Combine(_trac.Attachments, first, "log.txt")));
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(_trac.Attachments, second, "x.txt")));

            // Ticket ids are plain numbers here; an unknown one is expected to end with exit code
            // 1.
            result = Run(1, "/addattachment|999|" + file);
            Assert.Equal("Ticket 999 does not exist.", (string)result.Attribute("Error"));
        }

        [Fact]
        public void SearchRunsTheQuery()
        {
            string match = CreateTicket("Needle"), other = CreateTicket("Hay");
            // summary~=Needl matches by substring, so the partial word finds Needle but not Hay;
            // an empty query lists every ticket.
            Assert.Equal(new[] { match + ":Needle" }, Search("summary~=Needl"));
            Assert.Contains(other + ":Hay", Search(""));
            Assert.Empty(Search("status=closed"));
        }

        [Fact]
        public void ErrorsAreReportedAsValueOne()
        {
            XElement result = Run(0, "/createticket|a|b|c");
            Assert.Equal("createticket: Wrong parameters", (string)result.Attribute("Error"));
            Assert.Equal("1", (string)result.Attribute("Value"));

            string broken = Harness.NewFolder();
            File.WriteAllText(Path.Combine(broken, "tracconfig.xml"), "not xml");
            result = XElement.Parse(Harness.Run(Exe, _folder, "/cfgpath|" + broken, "/searchticket|").Item2);
            Assert.Equal("Trac Configuration file wasn't loaded", (string)result.Attribute("Error"));

            WriteConfig(_folder, "wrong");
            result = Run(1, "/searchticket|");
            // Only the 401 status within the error text is checked, not an exact message.
            Assert.Contains("401", (string)result.Attribute("Error"));
        }
    }
}
