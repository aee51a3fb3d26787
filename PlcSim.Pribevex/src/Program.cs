/*
 * Serves table data over standard input and output as length-delimited protobuf messages. It
 * writes the table enumeration once, then loops forever. Each Model.Table request gets exactly one
 * reply, and an Empty message is sent when GetContent throws.
 */
using System;
using Google.Protobuf;

namespace PlcSim.Pribevex {
    class Program {
        static void Main(string[] args) {
            // Streams via std in/out.
            var streamIn = Console.OpenStandardInput();
            var streamOut = Console.OpenStandardOutput();
            var tiaApi = new TiaTagReader(new EngineeringAssemblyResolver());
            tiaApi.Enumerate().WriteDelimitedTo(streamOut);
            streamOut.Flush();

            while (true) {
                // Blocks until a complete length-prefixed request arrives.
                var req = Model.Table.Parser.ParseDelimitedFrom(streamIn);

                // Always return something, even if it's ignored by the caller.
                IMessage reply;
                try {
                    reply = tiaApi.GetContent(req);
                } catch (Exception) {
                    reply = new Google.Protobuf.WellKnownTypes.Empty();
                }
                // Flushing after every reply keeps the peer from waiting on buffered output.
                reply.WriteDelimitedTo(streamOut);
                streamOut.Flush();
            }
        }
    }
}
