/*
 * Appends timestamped lines to errorlog.txt in the common application data folder and logs
 * exceptions with their inner exceptions indented by depth; failures while writing are caught and
 * dropped.
 */
using System;
using System.IO;

namespace ControlCenterInterfaces
{
    public static class Errorlog
    {
        public static bool ExceptionLogged = false;

        /// <summary>
        /// The path is fixed once, when the class is first used; Refresh in WriteText updates
        /// Exists on each call.
        /// </summary>
        private static readonly FileInfo Logfile =
            new FileInfo(Common.GetAppDataLocalDir(true).FullName + @"\errorlog.txt");

        public static void WriteText(string text)
        {
            try
            {
                Logfile.Refresh();
                var fsOutput = !Logfile.Exists ? Logfile.Create() : new FileStream(Logfile.FullName, FileMode.Append);
                var swOutput = new StreamWriter(fsOutput);
                swOutput.WriteLine(DateTime.Now.ToString("yyyyMMdd-HH:mm:ss") + " " + text);
                swOutput.Close();
                fsOutput.Close();
            }
            catch (Exception)
            {
            }
        }

        public static void WriteException(Exception exception)
        {
            WriteException(exception, 0);
            // Set only after the whole inner-exception chain has been written.
            ExceptionLogged = true;
        }

        /// <summary>
        /// Writes the text, when given, before the exception; the form of ErrorLogHandler.
        /// </summary>
        public static void WriteException(Exception exception, string text)
        {
            if (!string.IsNullOrEmpty(text))
                WriteText(text);
            WriteException(exception);
        }

        public static void WriteException(Exception exception, int innerLevel)
        {
            try
            {
                if (exception == null)
                    return;
                var line = string.Empty;
                // Depth n adds n spaces and "|->", so the second inner exception starts with "
                // |->". Message is followed by the full ToString text, and the recursion ends at a
                // null inner exception.
                if (innerLevel != 0)
                {
                    for (var i = 0; i < innerLevel; i++)
                        line += " ";
                    line += "|->";
                }
                line += exception.Message + exception;
                WriteText(line);
                WriteException(exception.InnerException, innerLevel + 1);
            }
            catch (Exception)
            {
            }
        }
    }
}
