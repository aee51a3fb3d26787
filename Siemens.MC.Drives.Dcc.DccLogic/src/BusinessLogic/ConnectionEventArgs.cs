/*
 * Event data that pairs a sink pin with a source pin, both set once in the constructor and
 * read-only afterwards.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class ConnectionEventArgs : EventArgs
    {
        public UBlockPin SinkPin
        {
            get;
        }

        public UBlockPin SourcePin
        {
            get;
        }

        public ConnectionEventArgs(UBlockPin sink, UBlockPin source)
        {
            SinkPin = sink;
            SourcePin = source;
        }
    }
}
