/*
 * Supplies FcpServer instances through a static method that builds a new one on every call and
 * keeps no cache.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;

namespace Siemens.Welrator.FunctionCharts.FcpServer
{
    internal class FCP_ServerFactory
    {
        public static FcpServer createFcpServerProxy()
        {
            FcpServer _FcpServer = new FcpServer();

            return _FcpServer;
        }
    }
}
