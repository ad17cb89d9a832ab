using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// Runs the Player in a process of its own with a command script, a seed and a data folder, and
    /// returns what it printed.
    /// </summary>
    public static class PlayerRun
    {
        public static string NewDataFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "bargame-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// What the n-th (from 1) run of a command (`show`, `scene`) printed, up to the next command.
        /// </summary>
        public static string Screen(string output, string command, int n)
        {
            return Regex.Split(output, "^> ", RegexOptions.Multiline)
                .Where(b => b.StartsWith(command + "\n") || b == command).ElementAt(n - 1);
        }

        /// <summary>
        /// Starts the Player with a seed and a data folder, its standard streams redirected.
        /// </summary>
        public static Process Start(string data, int seed)
        {
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--seed", seed.ToString(), "--data", data })
            {
                psi.ArgumentList.Add(arg);
            }

            return Process.Start(psi);
        }

        public static string Run(string commands, string data = null, int seed = 1)
        {
            using var process = Start(data ?? NewDataFolder(), seed);
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace("\r", ""));
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(300000))
            {
                process.Kill();
            }

            return output + error.Result;
        }
    }
}
