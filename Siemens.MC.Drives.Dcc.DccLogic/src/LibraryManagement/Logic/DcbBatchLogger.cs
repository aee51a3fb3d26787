/*
 * Keeps batch log messages in an in-memory list and hands back that same list from GetMessages; it
 * has no title and no child loggers, and WriteLog writes nothing, so messages are only visible to
 * callers of GetMessages.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    internal class DcbBatchLogger : IBatchLogger
    {
        public MultilingualText LogTitle
        {
            get { return null; }
        }

        public void AddMessage(IBatchLogMessage message)
        {
            // Null is rejected here, so every entry GetMessages yields is non-null and in the
            // order it was added.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            m_Messages.Add(message);
        }

        public IEnumerable<IBatchLogger> GetChildLoggers()
        {
            return null;
        }

        public IEnumerable<IBatchLogMessage> GetMessages()
        {
            return m_Messages;
        }

        public IBatchLogger GetNewChildLogger(MultilingualText childLogTitle)
        {
            return null;
        }

        public void WriteLog()
        {
            // nothing to do
        }
        private readonly List<IBatchLogMessage> m_Messages = new List<IBatchLogMessage>();
    }
}
