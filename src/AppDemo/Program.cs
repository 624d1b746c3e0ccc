/*
 * Reports whether a debugger is attached and which command-line arguments arrived, then layers
 * configuration from two optional JSON files, environment variables and those arguments. It then
 * prints the top-level configuration sections as indented JSON every ten seconds, without end.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace AppDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Console.WriteLine("调试模式已开启");
            }
            else
            {
                Console.WriteLine("发布模式已开启");
            }
            if (args == null)
            {
                Console.WriteLine("args == null ");
            }
            else if (args.Length == 0)
            {
                Console.WriteLine("args.Length =0 ");
            }
            else
            {
                Console.WriteLine($"args=[{string.Join(",", args)}]");
            }

            var environmentName = Environment.GetEnvironmentVariable("NETCORE");
            Console.WriteLine($"environmentName={environmentName}");
            // Later sources win on key conflicts, so command-line arguments beat environment
            // variables, which beat both JSON files; both files are optional and reload on change.
            IConfigurationRoot configuration = new ConfigurationBuilder()
                                        .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                                        .AddJsonFile("appsettings.json", true, true)
                                        .AddJsonFile($"appsettings.{environmentName}.json", true, true)
                                        .AddEnvironmentVariables()
                                        .AddCommandLine(args)
                                        .Build();
            var settings = new JsonSerializerSettings()
            {
                Formatting = Formatting.Indented

            };

            while (true)
            {
                // Children are read again on each pass, so values from reloaded JSON files appear
                // in the next dump.
                var lst = configuration.GetChildren();
                var jsonContent = JsonConvert.SerializeObject(lst, settings);
                Console.WriteLine("当前配置：");
                Console.WriteLine(jsonContent);
                Console.WriteLine("---------------------------------------------------------------------");
                Console.WriteLine();

                // The loop pauses 10000 ms between dumps and has no exit, so the process runs
                // until stopped from outside.
                Thread.Sleep(10000);
            }
        }
    }
}
