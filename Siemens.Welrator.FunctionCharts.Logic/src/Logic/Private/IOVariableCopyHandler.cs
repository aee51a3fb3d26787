using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// FC and FO model IOVariables as normal variables which are grouped in variable categories and 
	/// not as block type properties or method variables as in FB.
	/// For this reason, we handle backlinks, loupe vars etc. different than the generic MDS.
	/// Therefore the copy handler implements IOVariableCopyHandler and the 
	/// blocktypecopyresolver doesnt't relink backlinks. 
	/// </summary>
	internal sealed class IOVariableCopyHandler : CopyObjectHandler
	{
		private readonly DomainObject m_Source;

		public IOVariableCopyHandler(DomainObject source)
		{
			m_Source = source;
		}

		public override IEsResult PostCopy(DomainCopyContext context)
		{
			DomainObject copy = context.GetCopy(m_Source);

			DomainAttribute attribute = copy.Implementation.GetAttribute(VariableRootLoupeData.Attributes.BackLinks);
			// The copy starts with no back links. The block type copy resolver does not relink
			// them for these variables, so the source's values are not carried over.
			attribute?.DataAccess.SetUniqueValue(copy, null);

			return EsResult.OK;
		}
	}
}
