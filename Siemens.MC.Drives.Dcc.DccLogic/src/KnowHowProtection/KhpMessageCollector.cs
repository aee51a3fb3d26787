/*
 * Collects know-how protection errors in memory and writes them to the feedback log when
 * ShowMessages is called. With at least one error, a chart-name entry is logged first and becomes
 * the parent cell under which every stored error is nested.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    internal class KhpMessageCollector : IDccMessageCollector
    {
        private readonly IDccMessagePathFactory m_MessagePathfactory;
        private IMessageCell m_ParentMsgCell;
        private readonly UChart m_Chart;
        /// <summary>
        /// Entries keep insertion order and duplicates; each pairs a result code with its text
        /// parameters and an optional location.
        /// </summary>
        private readonly List<KeyValuePair<SinamicsResultCode, Tuple<string[], ILocationNavigator>>> m_ErrorMessages;

        public bool HasError
        {
            get { return m_ErrorMessages.Count > 0; }
        }

        public KhpMessageCollector(UChart uChart, IDccMessagePathFactory messagePath)
        {
            m_MessagePathfactory = messagePath;
            m_ParentMsgCell = null;
            m_Chart = uChart;
            m_ErrorMessages =
                new List<KeyValuePair<SinamicsResultCode, Tuple<string[], ILocationNavigator>>>();
        }

        public void ShowMessages()
        {
            // Without a factory there is no feedback context, so nothing is logged and the errors
            // stay stored.
            if (m_MessagePathfactory == null)
            {
                return;
            }

            if (HasError)
            {
                var loc = LocationNavigatorCreator.Create(new System.Collections.ArrayList() {m_Chart.Program},
                    null, m_Chart.Name);
                // Assigned before the loop because WriteLog nests each entry under
                // m_ParentMsgCell; on a first call it is still null here, so the chart-name entry
                // goes to the top level.
                m_ParentMsgCell = WriteLog(SinamicsResultCode.Info_ChartName, loc, new string[] {m_Chart.Name});
            }

            foreach (var msg in m_ErrorMessages)
            {
                WriteLog(msg.Key, msg.Value.Item2, msg.Value.Item1);
            }
        }

        public void AddErrorMessage(SinamicsResultCode errorMsg, string[] parameters,
            ILocationNavigator locationNavigator = null)
        {
            var expected = new Tuple<string[], ILocationNavigator>(parameters, locationNavigator);

            // Appended only; nothing is logged until ShowMessages runs.
            m_ErrorMessages.Add(new KeyValuePair<SinamicsResultCode, Tuple<string[], ILocationNavigator>>(
                errorMsg, expected));
        }

        private IMessageCell WriteLog(SinamicsResultCode compile_Info_Success, ILocationNavigator locationNavigator,
            string[] parameters)
        {
            return FeedbackMessageHandler.WriteLog(m_MessagePathfactory.FeedbackContext, compile_Info_Success,
                locationNavigator, m_ParentMsgCell, parameters);
        }
    }
}
