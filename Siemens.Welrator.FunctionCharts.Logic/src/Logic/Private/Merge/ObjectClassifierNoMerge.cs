/*
 * Classifies every object as having identity but with merging disabled, regardless of which object
 * or persistence is passed in.
 */
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	internal sealed class ObjectClassifierNoMerge : AbstractDlcBase, IObjectClassifier
	{
		private ObjectClassifierNoMerge()
		{
		}

		public IObjectClassification Classify(ICoreObject coreObject, ICorePersistence persistence)
		{
			return new ObjectClassification(hasIdentity: true, mergeEnabled: false);
		}
	}
}
