/*
 * Tracks rows as core objects; adding or updating a row registers a handler that receives
 * TrackingCondition changes in overlap status.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;

public interface ITracker
{
	void AddOrUpdate(ICoreObject row, Action<TrackingCondition> overlapStatusChangeHandler);

	void TryRemove(ICoreObject row);
}
