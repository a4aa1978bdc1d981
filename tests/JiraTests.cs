/*
 * Drives JiraConsoleApplication.exe as a separate process against the server JiraStub starts,
 * checking the XML it returns and the attachment files that server stores. xUnit builds a new
 * instance per test, so each test gets a fresh folder holding a jiraconfig.xml for user jira on
 * project TST. Run hands the expected exit code and arguments to Harness.Result, and CreateTicket
 * feeds one run's ResultKey into later runs. The settings test instead drives the window through
 * Harness.RunSettingsWindow, given the program's assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JiraConsoleApplication.Core;
using Xunit;

namespace Tests
{
    public sealed class JiraStub : StubServer
    {
        /// <summary>
        /// The server accepts jira/secret, which is why the config below uses password secret and a
        /// config with password wrong gets a login error.
        /// </summary>
        public JiraStub() : base("jira_soap_stub.py", "--user jira --password secret")
        {
        }
    }

    /// <summary>JiraConsoleApplication.exe run as a process against the JIRA stand-in.</summary>
    public class JiraTests : IClassFixture<JiraStub>
    {
        private const string Exe = "JiraConsoleApplication.exe";
        private readonly JiraStub _jira;
        private readonly string _folder = Harness.NewFolder();

        public JiraTests(JiraStub jira)
        {
            _jira = jira;
            // The end point carries the fixture's port, so every test in the class talks to the
            // one shared server.
            WriteConfig(_folder, "secret", "http://127.0.0.1:" + jira.Port + "/rpc/soap/jirasoapservice-v2", "TST");
        }

        private static void WriteConfig(string folder, string password, string endPoint, string project)
        {
            // ProjectName is always Test project, which the settings test expects to survive a
            // save.
            new XElement("JiraUser", new XElement("Name", "jira"), new XElement("Password", password),
                new XElement("EndPoint", endPoint), new XElement("Project", project), new XElement("ProjectName", "Test project"))
                .Save(Path.Combine(folder, "jiraconfig.xml"));
        }

        private XElement Run(int exitCode, params string[] args)
        {
            return Harness.Result(Exe, _folder, exitCode, args);
        }

        private string CreateTicket(string summary)
        {
            // The key comes from ResultKey, so later runs can pass it to /addattachment and
            // compare it with search results.
            return (string)Run(0, "/createticket|" + summary + "|Description")
                .Attribute("ResultKey");
        }

        [Fact]
        public void NoArgumentsPrintsUsage()
        {
            string usage = Harness.Run(Exe, _folder).Item2;
            Assert.Contains("JIRA Integration Tool [Version 1.0.0.0]", usage);
            Assert.Contains("\"/searchticket|\"", usage);
        }

        [Fact]
        public void SettingsWindowSavesOnOkOnly()
        {
            string folder = Harness.NewFolder();
            WriteConfig(folder, "old", "http://old", "TST");
            // Only user, password and end point are changed; the expected TST and Test project
            // show that the loaded project keeps its name, which Confirm does only when the box
            // text equals the listed key.
            string output = Harness.RunSettingsWindow(typeof(JiraUser).Assembly, folder, form =>
            {
                Harness.Set(form, "User", "new user");
                Harness.Set(form, "Password", "new password");
                Harness.Set(form, "EndPoint", "http://127.0.0.1:1/jira");
                form.AcceptButton.PerformClick();
            });
            // Value 0 follows OK with a successful save. Value 1 below follows Cancel, which must
            // leave the saved name as it was.
            Assert.Equal("0", (string)XElement.Parse(output).Attribute("Value"));
            XElement saved = XElement.Load(Path.Combine(folder, "jiraconfig.xml"));
            Assert.Equal("new user|new password|http://127.0.0.1:1/jira|TST|Test project", string.Join("|",
                saved.Element("Name").Value, saved.Element("Password").Value, saved.Element("EndPoint").Value,
                saved.Element("Project").Value, saved.Element("ProjectName").Value));

            output = Harness.RunSettingsWindow(typeof(JiraUser).Assembly, folder, form =>
            {
                Harness.Set(form, "User", "ignored");
                form.CancelButton.PerformClick();
            });
            Assert.Equal("1", (string)XElement.Parse(output).Attribute("Value"));
            Assert.Equal("new user", XElement.Load(Path.Combine(folder, "jiraconfig.xml")).Element("Name").Value);
        }

        [Fact]
        public void CreateTicketTakesAttachmentsWithEmptyKey()
        {
            string file = Path.Combine(_folder, "report.txt");
            File.WriteAllText(file, "file content");
            // An empty key between the pipes attaches to the ticket created earlier in the same
            // run. The base64 switch takes a name with a folder part, c/inline.bin, and the server
            // stores it as inline.bin.
            XElement result = Run(0, "/createticket|Printer jams|It jams", "/addattachment||" + file,
                "/addattachmentbase64||c/inline.bin|" + Convert.ToBase64String(new byte[] { 0, 1, 2 }));
            string key = (string)result.Attribute("ResultKey");
            Assert.StartsWith("TST-", key);
            Assert.Equal("0", (string)result.Attribute("Value"));
            Assert.Equal("file content", File.ReadAllText(Path.Combine(_jira.Attachments, key, "report.txt")));
            Assert.Equal(new byte[] { 0, 1, 2 }, File.ReadAllBytes(Path.Combine(_jira.Attachments, key, "inline.bin")));
        }

        [Fact]
        public void AttachmentsGoToTheIssuesNamed()
        {
            string first = CreateTicket("First"), second = CreateTicket("Second");
            string file = Path.Combine(_folder, "log.txt");
            File.WriteAllText(file, "log");
            // Without /createticket, ResultKey is empty, and each attachment goes to the key given
            // on its own switch.
            XElement result = Run(0, "/addattachment|" + first + "|" + file,
                "/addattachmentbase64|" + second + "|x.txt|" + Convert.ToBase64String(new byte[] { 7 }));
            Assert.Equal("", (string)result.Attribute("ResultKey"));
            Assert.Equal("log", File.ReadAllText(Path.Combine(_jira.Attachments, first, "log.txt")));
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(_jira.Attachments, second, "x.txt")));

            // An unknown key is expected to end with exit code 1 and an Error naming the key.
            result = Run(1, "/addattachment|TST-999|" + file);
            Assert.Contains("TST-999", (string)result.Attribute("Error"));
        }

        [Fact]
        public void SearchListsTheProjectsIssuesContainingTheText()
        {
            string match = CreateTicket("Needle in summary"), other = CreateTicket("Hay");
            XElement found = Run(0, "/searchticket|Needle");
            // Only the matching issue is listed and its Name carries the summary; an empty search
            // text below lists the other issue too.
            Assert.Equal(new[] { match }, Array.ConvertAll(found.Element("items").Elements("RemoteTicket").ToArray(), t => (string)t.Attribute("Key")));
            Assert.Equal("Needle in summary", (string)found.Element("items").Element("RemoteTicket").Attribute("Name"));
            Assert.Contains(Run(0, "/searchticket|").Element("items").Elements(), t => (string)t.Attribute("Key") == other);
        }

        [Fact]
        public void EmptyEndPointIsDefaultedAndSavedBack()
        {
            WriteConfig(_folder, "secret", "", "TST");
            // The outcome of the search is not checked; only the default end point written back
            // into jiraconfig.xml matters.
            Harness.Run(Exe, _folder, "/searchticket|");
            Assert.Equal("http://localhost:8080/rpc/soap/jirasoapservice-v2",
                XElement.Load(Path.Combine(_folder, "jiraconfig.xml")).Element("EndPoint").Value);
        }

        [Fact]
        public void ErrorsAreReportedAsValueOne()
        {
            // The exit code expected here is 0, unlike the login failure below, while Value is 1.
            XElement result = Run(0, "/createticket|only a summary");
            Assert.Equal("createticket: Wrong parameters", (string)result.Attribute("Error"));
            Assert.Equal("1", (string)result.Attribute("Value"));

            string broken = Harness.NewFolder();
            File.WriteAllText(Path.Combine(broken, "jiraconfig.xml"), "<JiraUser><Name>");
            // /cfgpath makes the program read jiraconfig.xml from the broken folder instead of
            // _folder; no exit code is asserted for this case.
            result = XElement.Parse(Harness.Run(Exe, _folder, "/cfgpath|" + broken, "/searchticket|").Item2);
            Assert.Equal("Jira Configuration file wasn't loaded", (string)result.Attribute("Error"));

            WriteConfig(_folder, "wrong", "http://127.0.0.1:" + _jira.Port + "/rpc/soap/jirasoapservice-v2", "TST");
            result = Run(1, "/searchticket|");
            Assert.Equal("Invalid username or password", (string)result.Attribute("Error"));
        }
    }
}
