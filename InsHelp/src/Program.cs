/*
 * Replaces the compiled help (.chm) files of an installed product with those found in a source
 * directory. Main requires an administrator token and a source directory argument, reads the
 * install path from an HKLM registry value, and appends "\Help" to it. It then deletes every .chm
 * file there and copies in each .chm from the source. Every step goes to the console and, through
 * WriteText, to a timestamped log file. Each failure check ends the process with exit code 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Security.Principal;
using System.Management;
using Microsoft.Win32;

namespace InsHelp
{
    class Program
    {
        /// <summary>
        /// One shared FileInfo serves every WriteText call, so its cached state must be refreshed
        /// before each use.
        /// </summary>
        private static readonly FileInfo Logfile = new FileInfo(@"C:\ProgramData\Siemens\Automation\Logfiles\Setup\IPC_Help.log");

        /// <summary>
        /// Returns true as soon as any Win32_OperatingSystem caption contains "Windows 10",
        /// ignoring case. Any exception, including a null Caption making ToString throw, is
        /// swallowed and yields false.
        /// </summary>
        public static bool GetOSVersionAndCaption()
        {
            ManagementObjectSearcher ms = new ManagementObjectSearcher("SELECT Caption, Version FROM Win32_OperatingSystem");
            try
            {
                foreach (ManagementObject mo in ms.Get())
                {
                    string caption = mo["Caption"].ToString();
                    string pattern = "Windows 10";
                    if (Regex.IsMatch(caption, pattern, RegexOptions.IgnoreCase))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        public static void WriteText(string text)
        {
            try
            {
                FileStream fs = null;
                // FileInfo caches its state, so without Refresh, Exists could still report the
                // file as missing after an earlier call created it.
                Logfile.Refresh();
                if (!Logfile.Exists)
                {
                    //文件不存在，创建文件
                    fs = Logfile.Create();
                }
                else
                {
                    //如果文件存在,则追加内容
                    fs = new FileStream(Logfile.FullName, FileMode.Append);
                }
                //初始化字符串
                StreamWriter wt = new StreamWriter(fs);
                //开始写入值
                wt.WriteLine(DateTime.Now.ToString("yyyyMMdd-HH:mm:ss") + " " + text);
                //关闭流
                wt.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("IPC_Help log Error --> Exception!" + e);
                // A logging failure ends the whole program, with the same exit code 0 used on
                // success.
                Environment.Exit(0);
            }
        }

        static void Main(string[] args)
        {

            // This runs before the administrator check, so an unwritable log stops even a
            // non-administrator run inside WriteText.
            WriteText("IPC_Help 64 bit log : V1.0.0.4");

            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            // Checks the current token for the built-in Administrators role, which a non-elevated
            // token under UAC does not satisfy.
            bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            if (!isAdmin)
            {
                Console.WriteLine("has not Administrative Right.EXIT!");
                WriteText("has not Administrative Right. EXIT!");
                Environment.Exit(0);
            }

            if (args.Length == 0)
            {
                Console.WriteLine("Please enter path argument.EXIT!");
                WriteText("Please enter path argument. EXIT!");
                Environment.Exit(0);
            }

            // Only the first argument is used, and any further arguments are ignored.
            String srcPath = args[0];
            Console.WriteLine("path argument: " + srcPath);
            WriteText("path argument: " + srcPath);

            if (!Directory.Exists(srcPath))
            {
                Console.WriteLine("sourcedir directory is not exist. EXIT!");
                WriteText("sourcedir directory is not exist. EXIT!");
                Environment.Exit(0);
            }

            try
            {
                //get ipc install directory
                String ICC_HelpInstlPath = @"SOFTWARE\Siemens\Automation\_InstalledSW\Global\ICC64";
                // The key is opened read-only, and a missing key gives null.
                var installpath = Registry.LocalMachine.OpenSubKey(ICC_HelpInstlPath, false);
                string dirPath = "";
                if (installpath == null)
                {
                    Console.WriteLine("IPC Key " + ICC_HelpInstlPath + " no exist!");
                    WriteText("IPC Key " + ICC_HelpInstlPath + " no exist!");
                    Environment.Exit(0);
                }
                else
                {
                    try
                    {
                      // A missing "Path" value makes GetValue return null, so ToString throws and
                      // the catch below exits. For example, a value of D:\App becomes D:\App\Help.
                      dirPath = installpath.GetValue("Path", null).ToString();
                      dirPath += "\\Help";
                    }
                    catch(Exception e)
                    {
                      WriteText("Reading registry key value not exist!" + e);
                      Environment.Exit(0);
                    }
                    if (dirPath == "")
                    {
                        Console.WriteLine("Help install directory is empty. EXIT!");
                        WriteText("Help install directory is empty. EXIT!");
                        Environment.Exit(0);
                    }
                    Console.WriteLine("ICC Help Install Dir : " + dirPath);
                    WriteText("ICC Help Install Dir : " + dirPath);
                    if (!Directory.Exists(dirPath))
                    {
                        Console.WriteLine("Help install directory is not exist. EXIT!");
                        WriteText("Help install directory is not exist. EXIT!");
                        Environment.Exit(0);
                    }
                }

                //Delete all *.chm in help install directory
                var fileDst = Directory.GetFiles(dirPath, "*.chm");
                foreach (var file in fileDst)
                {
                    // Resetting attributes to Normal clears read-only, so that Delete can remove
                    // such files.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                    Console.WriteLine("delete files: " + file);
                    WriteText("delete files: " + file);
                }

                // copy all *.chm from patch dir to help install directory.
                var filesSrc = Directory.GetFiles(srcPath, "*.chm");
                // The deletion above runs first, so the help directory holds only copies from the
                // source after this loop.
                foreach (var file in filesSrc)
                {
                    // Use static Path methods to extract only the file name from the path.
                    var fileName = Path.GetFileName(file);
                    Console.WriteLine("copy files: " + fileName);
                    WriteText("copy files: " + fileName);
                    // GetFiles returned full paths, so rebuilding the source from srcPath plus the
                    // name points at the same file, and overwrite true replaces any same-named
                    // target.
                    File.Copy(Path.Combine(srcPath, fileName), Path.Combine(dirPath, fileName), true);
                }
            }
            catch (DirectoryNotFoundException e)
            {
                // Only a missing directory is handled here, and other I/O or access exceptions
                // escape Main.
                Console.WriteLine(e.Message);
                WriteText(e.Message);
                Environment.Exit(0);
            }
        }
    }
}
