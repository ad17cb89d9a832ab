using System;
using System.Diagnostics;
using System.IO;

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

        public static string Run(string commands, string data = null, int seed = 1)
        {
            data ??= NewDataFolder();
            var player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (var arg in new[] { player, "--seed", seed.ToString(), "--data", data })
            {
                psi.ArgumentList.Add(arg);
            }

            using var process = Process.Start(psi);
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
