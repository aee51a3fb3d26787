/*
 * Event data carrying the consistency state that a change notification reports; the state is set
 * once at construction.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Consistency
{
	internal class ConsistencyStateEventArgs : EventArgs
	{
		public ConsistencyState ConsistencyState { get; private set; }

		public ConsistencyStateEventArgs(ConsistencyState consistencyState)
		{
			ConsistencyState = consistencyState;
		}
	}
}
