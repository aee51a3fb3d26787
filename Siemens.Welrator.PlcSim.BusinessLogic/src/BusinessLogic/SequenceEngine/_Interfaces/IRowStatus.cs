/*
 * Queries and marks the invalid or valid status of individual rows.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine._Interfaces;

public interface IRowStatus
{
	bool IsInvalid(ICoreObject row);

	void MarkInvalid(ICoreObject row);

	void MarkValid(ICoreObject row);
}
