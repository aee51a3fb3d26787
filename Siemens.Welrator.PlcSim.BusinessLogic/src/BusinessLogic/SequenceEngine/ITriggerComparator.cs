/*
 * Contract for comparing two untyped values and returning whether they match.
 */
using System.Linq.Expressions;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;

public interface ITriggerComparator
{
	bool Compare(object a, object b);
}
