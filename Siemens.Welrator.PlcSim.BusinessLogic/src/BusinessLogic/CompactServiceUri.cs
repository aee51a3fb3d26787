/*
 * Reads the compact service address from a command-line argument that contains "compactUri". Two
 * private helpers start the compact executable with this process id, then poll for a startup file
 * and append its space-separated words to an argument array before deleting the file.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public static class CompactServiceUri
    {
        public static String Get()
        {
            // SingleOrDefault returns null when no argument matches and throws when more than one
            // does.
            string arg = Environment.GetCommandLineArgs().SingleOrDefault(a => a.Contains("compactUri"));
            if (arg == null || !arg.Contains("=")) return null;
            // Only the text between the first '=' and any second '=' is returned; for example,
            // "compactUri=abc" yields "abc".
            return arg.Split('=')[1];
        }

        private static void Debug_StartCompact()
        {
            var id = Process.GetCurrentProcess().Id;
            var arg = $"-s {id}";

            Process.Start("Siemens.Welrator.PlcSim.Compact.exe", arg);
        }

        private static string[] Debug_ReadUriFromFile(string[] args)
        {
            var filePath = @"CompactStartupArgs.txt";

            // Polls every 500 ms with no time limit until the file exists.
            do
            {
                Thread.Sleep(500);
            } while (!File.Exists(filePath));

            var argList = args.ToList();
            using (var f = new StreamReader(filePath))
            {
                String line;
                while ((line = f.ReadLine()) != null)
                {
                    argList.AddRange(line.Split(' '));
                }
            }

            File.Delete(filePath);

            return argList.ToArray();
        }
    }
}
