/*
 * Checks the update step against a local HTTP server that stands in for the update site. A free
 * loopback port is found and an HttpListener under /tools/ is started on it; a background loop
 * records each requested path and answers version.txt with the theory's version and anything else
 * with a known byte string. The wizard then runs the program with that address. A served 61.3.0
 * must lead to a downloaded SolvoTix_new.exe and an updater.bat in the working directory, while
 * 61.2.0 must lead to neither.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace SolvoTix.Tests
{
    public class UpdateTests
    {
        [Theory]
        [InlineData("61.3.0", true)]
        [InlineData("61.2.0", false)]
        public void UpdateCheckDownloadsOnlyANewerVersion(string served, bool updates)
        {
            // Binding to port 0 lets the OS pick a free port; stopping the probe releases it so
            // the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/tools/");
            listener.Start();
            byte[] newBuild = Encoding.UTF8.GetBytes("new build from the test");
            var requested = new List<string>();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    requested.Add(context.Request.Url.AbsolutePath);
                    // The version body ends with "\n", so the program's check has to cope with a
                    // trailing newline.
                    byte[] body = context.Request.Url.AbsolutePath.EndsWith("/version.txt") ? Encoding.UTF8.GetBytes(served + "\n") : newBuild;
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            });
            // A separate working directory shows that updater.bat lands in the current directory,
            // not next to the program.
            string workDir = Directory.CreateTempSubdirectory("solvotix-cwd-").FullName;

            // The exe name "SolvoTix.exe" fixes the paths that the batch file is expected to
            // contain.
            var run = Wizard.Start("x2\r1\rUpd\rN\rN\rN\rx", $"http://127.0.0.1:{port}/tools", "SolvoTix.exe", workDir);

            string exe = Path.Combine(run.Dir, "SolvoTix.exe"), newExe = Path.Combine(run.Dir, "SolvoTix_new.exe");
            Assert.Contains("/tools/version.txt", requested);
            Assert.True(Directory.Exists(Path.Combine(run.Dir, "Upd")));
            if (updates)
            {
                Assert.Equal(newBuild, File.ReadAllBytes(newExe));
                // The batch file deletes the old exe, moves the new one into its place and
                // restarts it, in that order.
                string bat = File.ReadAllText(Path.Combine(workDir, "updater.bat"));
                Assert.Contains($"del \"{exe}\"", bat);
                Assert.Contains($"move \"{newExe}\" \"{exe}\"", bat);
                Assert.Contains($"start \"\" \"{exe}\"", bat);
            }
            else
            {
                // Only version.txt may be fetched when the served version is not newer.
                Assert.DoesNotContain("/tools/SolvoTix.exe", requested);
                Assert.False(File.Exists(newExe));
                Assert.False(File.Exists(Path.Combine(workDir, "updater.bat")));
            }
        }
    }
}
