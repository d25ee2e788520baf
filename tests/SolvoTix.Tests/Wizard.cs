/*
 * Runs the built program the way a user would: copied into a fresh temp folder and started under
 * util-linux script, so it gets a pseudo-terminal. Keys are typed one character at a time while
 * all output is collected, and the call returns the folder and the captured screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SolvoTix.Tests
{
    // Start het echte programma in een pseudo-terminal (util-linux script), zoals een gebruiker het start.
    internal static class Wizard
    {
        /// <summary>
        /// Dir is the program's temp folder, where exports are written. Screen is all terminal
        /// output.
        /// </summary>
        internal record Run(string Dir, string Screen);

        // keys: wat de gebruiker typt, "\r" is Enter. Het programma draait vanuit een eigen tijdelijke map.
        internal static Run Start(string keys, string updateUrl = "http://127.0.0.1:9", string exeName = "SolvoTix", string workDir = null)
        {
            string dir = Directory.CreateTempSubdirectory("solvotix-").FullName;
            foreach (string file in new[] { "SolvoTix.dll", "SolvoTix.runtimeconfig.json", "SolvoTix.deps.json" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(dir, file));
            string exe = Path.Combine(dir, exeName);
            // The apphost is copied under exeName, so a test can give it a name such as
            // SolvoTix.exe.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "SolvoTix"), exe);

            // script options: -q quiet, -e pass on the child's exit code, -c run exe; the
            // typescript goes to /dev/null.
            var psi = new ProcessStartInfo("script", new[] { "-qec", exe, "/dev/null" })
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = workDir ?? dir,
            };
            // Without a test server, the update check goes to loopback port 9.
            psi.Environment["SOLVOTIX_UPDATE_URL"] = updateUrl;
            using var process = Process.Start(psi);
            // Reading starts before typing, so a full output pipe cannot block the program.
            var screen = process.StandardOutput.ReadToEndAsync();
            foreach (char key in keys)
            {
                // The pause gives the program time to draw each prompt before the next key
                // arrives.
                Thread.Sleep(100);
                process.StandardInput.Write(key);
                process.StandardInput.Flush();
            }
            if (!process.WaitForExit(30000))
            {
                // The whole process tree is killed, and the screen so far goes into the exception.
                process.Kill(true);
                throw new TimeoutException("The wizard did not end: " + screen.Result);
            }
            return new Run(dir, screen.Result);
        }
    }
}
