/*
 * Defines two sealed property pages that differ only in the page number and the settings path each
 * passes to the shared base constructor.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.Edit.Forms;
using Siemens.Welrator.ES;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class AdditionalCustomPropertyPage_1 : AdditionalCustomPropertyPageBase
	{
		const string settingsEntryAcvtiveTab = "FunctionCharts/Logic/AdditionalCustomPropertyPage_1/ControlName/";

		/// <summary>
		/// Passes page number 1 together with this page's own settings path.
		/// </summary>
		public AdditionalCustomPropertyPage_1() : base(1, settingsEntryAcvtiveTab)
		{
		}
	}

	internal sealed class AdditionalCustomPropertyPage_2 : AdditionalCustomPropertyPageBase
	{
		const string settingsEntryAcvtiveTab = "FunctionCharts/Logic/AdditionalCustomPropertyPage_2/ControlName/";

		public AdditionalCustomPropertyPage_2() : base(2, settingsEntryAcvtiveTab)
		{
		}
	}
}
