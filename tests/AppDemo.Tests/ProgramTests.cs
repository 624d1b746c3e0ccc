/*
 * Launches the built app as a child process and asserts on the configuration it prints. Start sets
 * NETCORE to the environment name and adds extra variables; Read returns one printed block, ended
 * by a line starting with five dashes; Entry builds the key/value text the assertions look for.
 * Dispose kills the process after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AppDemo.Tests
{
    public class ProgramTests : IDisposable
    {
        Process process;

        void Start(string environmentName, string args, params string[] variables)
        {
            var info = new ProcessStartInfo("dotnet", "AppDemo.dll " + args) { RedirectStandardOutput = true };
            info.Environment["NETCORE"] = environmentName;
            foreach (var variable in variables)
            {
                // "Env=env" sets Env to env; any text after a second '=' is dropped.
                info.Environment[variable.Split('=')[0]] = variable.Split('=')[1];
            }
            process = Process.Start(info);
        }

        string Read()
        {
            string print = "", line;
            // Stops at the next dash line, so a later call returns the following block.
            while (!(line = process.StandardOutput.ReadLine()).StartsWith("-----"))
            {
                print += line + "\n";
            }
            return print;
        }

        static string Entry(string key, string value) => $"\"Key\": \"{key}\",\n    \"Value\": \"{value}\"";

        public void Dispose() => process.Kill();

        [Fact]
        public void LaterSourceWins()
        {
            File.WriteAllText("appsettings.Layers.json", "{\"File\":\"file\",\"Env\":\"file\",\"Cli\":\"file\"}");
            // The file sets every key to file, the environment overrides Env and Cli, and the
            // argument overrides Cli again, so each key shows its last source.
            Start("Layers", "Cli=cli", "Env=env", "Cli=env");
            var print = Read();
            Assert.Contains("args=[Cli=cli]\nenvironmentName=Layers", print);
            Assert.Contains(Entry("File", "file"), print);
            Assert.Contains(Entry("Env", "env"), print);
            Assert.Contains(Entry("Cli", "cli"), print);
        }

        [Fact]
        public void NoArgumentsShowsShippedSettings()
        {
            Start("None", "");
            var print = Read();
            Assert.Contains("args.Length =0", print);
            Assert.Contains(Entry("Title", "AppDemo"), print);
        }

        [Fact]
        public void EditedFileShowsInNextPrint()
        {
            File.WriteAllText("appsettings.Reload.json", "{\"Reloaded\":\"old\"}");
            Start("Reload", "");
            Assert.Contains(Entry("Reloaded", "old"), Read());
            File.WriteAllText("appsettings.Reload.json", "{\"Reloaded\":\"new\"}");
            Assert.Contains(Entry("Reloaded", "new"), Read());
        }
    }
}
