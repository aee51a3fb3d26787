/*
 * Buffers compile error messages for one chart and writes them to a feedback log when asked. The
 * constructor first logs the chart name and keeps the returned message cell as the parent, so
 * later messages are nested under that entry. AddErrorMessage holds errors in insertion order
 * until ShowMessages writes them. If no error was added, ShowMessages writes a success message
 * instead.
 */
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Compile {
    internal class CompileMessageCollector : IDccMessageCollector
    {
        /// <summary>
        /// True as soon as one error has been added, even before ShowMessages runs; duplicate codes
        /// are kept and counted separately.
        /// </summary>
        public bool HasError => m_ErrorMessages.Count > 0;

        private readonly IDccMessagePathFactory m_MessagePathfactory;
        private readonly IMessageCell m_ParentMsgCell;
        private readonly string m_ChartName;
        private readonly List<KeyValuePair<SinamicsResultCode, System.Tuple<string[], ILocationNavigator>>> m_ErrorMessages;

        public CompileMessageCollector(UChart uChart, IDccMessagePathFactory messagePath)
        {
            m_MessagePathfactory = messagePath;
            if (m_MessagePathfactory != null) {
                m_ParentMsgCell = m_MessagePathfactory.RootMessageCell;
            }

            m_ChartName = uChart.Name;
            m_ErrorMessages = new List<KeyValuePair<SinamicsResultCode, System.Tuple<string[], ILocationNavigator>>>();

            var locationNvgtr = LocationNavigatorCreator.Create(
                new ArrayList {uChart.Program}, null, uChart.Name);
            // WriteLog reads m_ParentMsgCell, so this call still uses the root cell assigned
            // above. Its result then replaces it as the parent for every later message.
            m_ParentMsgCell = WriteLog(SinamicsResultCode.Info_ChartName, locationNvgtr, new[] {m_ChartName});
        }
        public void AddErrorMessage(SinamicsResultCode errorMsg, string[] parameters, ILocationNavigator locationNavigator = null) {
            var errorMsgTuple = new System.Tuple<string[], ILocationNavigator>(parameters, locationNavigator);
            m_ErrorMessages.Add(new KeyValuePair<SinamicsResultCode, System.Tuple<string[], ILocationNavigator>>(errorMsg, errorMsgTuple));
        }

        public void ShowMessages() {
            // With no path factory, nothing is written, neither success nor the buffered errors.
            if (m_MessagePathfactory == null) return;
            if (m_ErrorMessages.Count == 0) {
                WriteLog(SinamicsResultCode.Compile_Info_Success, null, new[] {m_ChartName});
                return;
            }

            // Entries are written in the order they were added: Key is the result code, Item2 the
            // location and Item1 the message parameters.
            foreach (var errorMsg in m_ErrorMessages) {
                WriteLog(errorMsg.Key, errorMsg.Value.Item2, errorMsg.Value.Item1);
            }
        }

        private IMessageCell WriteLog(SinamicsResultCode compile_Info_Success, ILocationNavigator locationNavigator, string[] parameters) {
            // The null-conditional passes a null context when the collector was built without a
            // factory.
            return FeedbackMessageHandler.WriteLog(m_MessagePathfactory?.FeedbackContext,
                   compile_Info_Success, locationNavigator, m_ParentMsgCell, parameters);
        }
    }
}
