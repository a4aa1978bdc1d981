using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

// The /c tests change the current directory and Console.Out of this process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A stand-in from stubs/ run on a free port of 127.0.0.1, with its own attachments folder.</summary>
    public class StubServer : IDisposable
    {
        private readonly Process _process;
        public readonly string Attachments = Harness.NewFolder();
        public readonly int Port;

        public StubServer(string script, string arguments)
        {
            string root = Path.GetDirectoryName(Harness.Base);
            while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root);
            _process = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" --port 0 --attachments \"{1}\" {2}", Path.Combine(root, "stubs", script), Attachments, arguments))
            { UseShellExecute = false, RedirectStandardOutput = true });
            Port = int.Parse(Regex.Match(_process.StandardOutput.ReadLine(), @"\d+$").Value);
        }

        public void Dispose()
        {
            _process.Kill();
        }
    }

    public static class Harness
    {
        public static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>Runs a built program with Mono in the folder; gives its exit code and output.</summary>
        public static Tuple<int, string> Run(string exe, string folder, params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Base, exe) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return Tuple.Create(p.ExitCode, output);
            }
        }

        /// <summary>Runs a built program and gives the XML it printed, checking its exit code.</summary>
        public static XElement Result(string exe, string folder, int exitCode, params string[] args)
        {
            Tuple<int, string> run = Run(exe, folder, args);
            Assert.Equal(exitCode, run.Item1);
            return XElement.Parse(run.Item2);
        }

        /// <summary>
        /// Calls the program's Main with "/c" in this process, in the folder, and lets fill act on the
        /// settings window once it is shown; gives what Main printed.
        /// </summary>
        public static string RunSettingsWindow(Assembly program, string folder, Action<Form> fill)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Thread thread = new Thread(() =>
            {
                EventHandler onIdle = null;
                onIdle = (s, e) =>
                {
                    Application.Idle -= onIdle;
                    fill(Application.OpenForms[0]);
                };
                Application.Idle += onIdle;
                program.EntryPoint.Invoke(null, new object[] { new[] { "/c" } });
            });
            Environment.CurrentDirectory = folder;
            Console.SetOut(output);
            try
            {
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the settings window stayed open");
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public static void Set(Form form, string property, object value)
        {
            form.GetType().GetProperty(property).SetValue(form, value);
        }
    }
}
