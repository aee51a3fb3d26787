// Stand-in for the OPC UA / PLC test runtime: sessions on the in-memory OPC UA servers of OpcuaServer (no real server can be reached here).
using System;
using System.Threading;
using Siemens.Renrebex.Testsuite.Runtime.DataModel;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException;

namespace Siemens.Renrebex.Testsuite.Runtime
{
    /// <summary>
    /// One session on the server whose address the scope names. Written values are converted to the
    /// variable's data type and read back by every session on that server.
    /// </summary>
    public class OpcuaRuntime : IOpcuaRuntime, IDisposable
    {
        private OpcuaServer m_Server;

        /// <summary>Opens a session on the server at the scope's address; no server there throws ConnectionException.</summary>
        public void Connect(object scope)
        {
            if (m_Server != null)
            {
                return;
            }

            string address = (scope as ScopeData)?.OpcuaAddress ?? scope as string;
            m_Server = OpcuaServer.Find(address) ?? throw new ConnectionException("BadNotConnected");
            Interlocked.Increment(ref m_Server.Sessions);
        }

        public void Disconnect()
        {
            if (m_Server != null)
            {
                Interlocked.Decrement(ref m_Server.Sessions);
            }

            m_Server = null;
        }

        public string GetDeviceType()
        {
            return RequireSession().DeviceType;
        }

        public int GetPlcState()
        {
            return RequireSession().PlcState;
        }

        public int GetSessionCount()
        {
            return RequireSession().Sessions;
        }

        /// <summary>Writes a script literal; an unknown variable throws WriteException, a literal of another type ConversionException.</summary>
        public bool WriteData(string variableName, string value)
        {
            OpcuaServer server = RequireSession();
            if (!server.Variables.TryGetValue(OpcuaServer.Key(variableName), out RuntimeData current))
            {
                throw new WriteException("BadNodeIdUnknown");
            }

            object converted;
            try
            {
                converted = new Converters.ST_DataValueConverter().GetOpcUaCompatibleValue(value, current.DataType, current.TypeId);
            }
            catch (Exception exception) when (exception is FormatException || exception is OverflowException)
            {
                throw new ConversionException("BadTypeMismatch");
            }

            server.Variables[OpcuaServer.Key(variableName)] = new RuntimeData(converted, current.DataType, current.TypeId);
            return true;
        }

        /// <summary>Reads a variable; an unknown one throws ReadException.</summary>
        public RuntimeData ReadData(string variableName)
        {
            return RequireSession().Variables.TryGetValue(OpcuaServer.Key(variableName), out RuntimeData data)
                ? data
                : throw new ReadException("BadNodeIdUnknown");
        }

        public void Dispose()
        {
            Disconnect();
        }

        private OpcuaServer RequireSession()
        {
            return m_Server ?? throw new SessionException("BadSessionClosed");
        }
    }
}
