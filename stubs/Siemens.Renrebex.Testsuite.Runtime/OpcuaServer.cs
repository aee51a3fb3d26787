// Stand-in for the OPC UA servers the test runtime connects to: read from the XML file that RENREBEX_OPCUA_SERVERS names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Renrebex.Testsuite.Runtime.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Renrebex.Testsuite.Runtime
{
    /// <summary>
    /// An in-memory OPC UA server of a controller: its address, device type URI, operating state
    /// (8 is RUN) and variables. The file holds
    /// &lt;OpcuaServers&gt;&lt;Server address="opc.tcp://..." deviceType="..." plcState="8"&gt;&lt;Variable name="&quot;DB&quot;.Member" dataType="INT" value="0"/&gt;...
    /// Servers live for the process, so values written in one session are read in the next.
    /// </summary>
    public class OpcuaServer
    {
        private static Dictionary<string, OpcuaServer> s_Servers;

        internal int Sessions;

        public string DeviceType { get; private set; }

        public int PlcState { get; private set; }

        internal Dictionary<string, RuntimeData> Variables { get; } = new Dictionary<string, RuntimeData>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The server at the address (case ignored), or null when none runs there.</summary>
        public static OpcuaServer Find(string address)
        {
            if (s_Servers == null)
            {
                string file = Environment.GetEnvironmentVariable("RENREBEX_OPCUA_SERVERS");
                s_Servers = string.IsNullOrEmpty(file)
                    ? new Dictionary<string, OpcuaServer>()
                    : XElement.Load(file).Elements("Server").ToDictionary(s => (string)s.Attribute("address"), Read, StringComparer.OrdinalIgnoreCase);
            }

            s_Servers.TryGetValue(address ?? string.Empty, out OpcuaServer server);
            return server;
        }

        /// <summary>Forgets the servers read, so the next Find reads the file again.</summary>
        public static void Reset()
        {
            s_Servers = null;
        }

        /// <summary>Variables are named as the script names them; quotes around parts don't matter.</summary>
        internal static string Key(string variableName)
        {
            return (variableName ?? string.Empty).Replace("\"", string.Empty).Trim();
        }

        private static OpcuaServer Read(XElement element)
        {
            var server = new OpcuaServer { DeviceType = (string)element.Attribute("deviceType") ?? string.Empty, PlcState = (int?)element.Attribute("plcState") ?? 0 };
            foreach (XElement variable in element.Elements("Variable"))
            {
                var dataType = (DataType)Enum.Parse(typeof(DataType), (string)variable.Attribute("dataType"), true);
                object value = new Converters.ST_DataValueConverter().GetOpcUaCompatibleValue((string)variable.Attribute("value"), dataType, null);
                server.Variables[Key((string)variable.Attribute("name"))] = new RuntimeData(value, dataType, null);
            }

            return server;
        }
    }
}
