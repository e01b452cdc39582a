/*
 * Starts a second copy of the game as a child `dotnet` process and gathers everything it prints to
 * standard output in one buffer. The buffer is locked on every use, because the output handler
 * runs on another thread. Commands go in as lines on standard input. WaitShown keeps sending a
 * `show` command and searches only the text printed after each request. Login uses it to wait for
 * the login panel before typing, and for the lobby after clicking. Dispose asks the process to
 * quit and kills it if it has not exited within five seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A second game, run as start/ runs it in a process of its own, against the same server
    /// stand-in; it is driven through its standard input and read from its standard output.
    /// </summary>
    public sealed class OtherClient : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public OtherClient()
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Start.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            // Path.GetTempFileName creates a new, empty file with a unique name, so each instance
            // passes a file of its own through this variable.
            start.Environment["PLAYERPREFS_FILE"] = Path.GetTempFileName();
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
            // Standard error is redirected as well, and its lines are read and dropped so that its
            // pipe keeps being drained.
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            // Flushing sends the whole batch to the child now, instead of leaving it in the
            // writer's buffer.
            process.StandardInput.Flush();
        }

        /// <summary>Asks for `show PATH` until it holds the text, or fails after the time-out.</summary>
        public void WaitShown(string path, string text, float seconds = 15f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                int from;
                lock (output)
                {
                    // The length recorded before the command marks where this request's answer
                    // begins, so text printed for an earlier `show` cannot end the wait.
                    from = output.Length;
                }
                Run("show " + path);
                Thread.Sleep(200);
                lock (output)
                {
                    if (output.ToString(from, output.Length - from).Contains(text))
                    {
                        return;
                    }
                }
                // The check comes after each attempt, so at least one `show` is always sent. The
                // failure message carries the whole output gathered so far.
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "'" + text + "' not shown by the other client:\n" + output);
            }
        }

        public void Login(string userName, string password)
        {
            WaitShown("Canvas/LoginPanel/version", "Last version");
            Run("type Canvas/LoginPanel/LoginTab/NickNameInputField " + userName,
                "type Canvas/LoginPanel/LoginTab/PassInputField " + password,
                "click Canvas/LoginPanel/LoginTab/btnLogin");
            WaitShown("Canvas/LobbyPanel/btnMail", "textNumber");
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                // Standard input is closed after `quit` so the child sees end of input. If writing
                // or waiting throws, the catch below still kills the process.
                if (!process.WaitForExit(5000))
                {
                    process.Kill();
                }
            }
            catch (Exception)
            {
                process.Kill();
            }
        }
    }
}
