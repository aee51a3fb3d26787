/*
 * Runs an external reader executable as a child process and talks to it with length-delimited
 * protobuf messages over its redirected standard input and output. Begin starts the process and
 * reads the initial table listing. GetContent then sends one table request and reads one reply, so
 * it needs Begin to have run first. Dispose kills the process if it is still running.
 */
using Google.Protobuf;
using PlcSim.Pribevex.Model;
using System;
using System.Diagnostics;

namespace Siemens.Welrator.PlcSim.Application.SimTable.TiaBrowse
{
    class TagReaderProc : IDisposable
    {
        Process Proc;

        public void Dispose()
        {
            if (Proc != null)
            {
                if (!Proc.HasExited)
                {
                    Proc.Kill();
                }

                Proc.Dispose();
            }
        }

        /// <summary>
        /// Flush is needed so the request reaches the child before this call blocks reading its
        /// reply.
        /// </summary>
        public global::PlcSim.Pribevex.Model.TableContent GetContent(global::PlcSim.Pribevex.Model.Table table)
        {
            table.WriteDelimitedTo(OutboundStream);
            OutboundStream.Flush();
            return global::PlcSim.Pribevex.Model.TableContent.Parser.ParseDelimitedFrom(InboundStream);
        }

        #region private members

        System.IO.Stream InboundStream => Proc.StandardOutput.BaseStream;

        System.IO.Stream OutboundStream => Proc.StandardInput.BaseStream;

        #endregion

        #region public members

        public global::PlcSim.Pribevex.Model.TiaTagTableInfo Begin()
        {
            ProcessStartInfo procInfo = new ProcessStartInfo("PlcSim.Pribevex.exe")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };

            Proc = new Process { StartInfo = procInfo };

            // Returns null when no process could be started or when the first message cannot be
            // parsed, which the caller treats as nothing to browse.
            if (!Proc.Start()) return null;

            try
            {
                return global::PlcSim.Pribevex.Model.TiaTagTableInfo.Parser.ParseDelimitedFrom(Proc.StandardOutput.BaseStream);
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
