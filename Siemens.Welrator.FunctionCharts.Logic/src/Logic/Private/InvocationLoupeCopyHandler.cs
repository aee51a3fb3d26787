/*
 * Copies an invocation that sits inside a loupe. Prepare adds the type organization unit as a
 * dependency when copying into another target. PostCopy sets the copy's type link, re-announces
 * forced parameters through InvocationCfcCopyHandler.AddForcedExpressions, and clears the
 * backlinks attribute on the copy's variable root.
 */
using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class InvocationLoupeCopyHandler : CopyObjectHandler
	{
		private readonly DomainObject m_Source;

		public InvocationLoupeCopyHandler(DomainObject source)
		{
			m_Source = source;
		}

		public override void Prepare(bool checkOnly, DomainCopyContext context)
		{
			if (checkOnly || context.InSameTarget)
				return;

			ICoreObject typeOrgUnit = VariableRootLoupe.GetTypeOrgUnit(m_Source.MicroObject);
			context.AddDependency(typeOrgUnit);
		}

		public override IEsResult PostCopy(DomainCopyContext context)
		{
			var copy = (FcInvocationLoupe)context.GetCopy(m_Source);

			// get new typeOrgUnit link:
			ICoreObject typeOrgUnit = VariableRootLoupe.GetTypeOrgUnit(m_Source.MicroObject);
			// Across targets the source's type unit belongs to the old target, so the copy gets
			// the dependency the context resolved for it. Within the same target the original unit
			// is kept.
			if (!context.InSameTarget)
			{
				typeOrgUnit = context.GetResolvedDependency(DomainFactory.Map<OrganizationUnit>(typeOrgUnit)).CoreObject;
			}

			VariableRootLoupe.SetTypeOrgUnit(copy.MicroObject, typeOrgUnit);
			InvocationCfcCopyHandler.AddForcedExpressions(copy.MicroObject);

			DomainAttribute attribute = copy.VariableRoot.Implementation.GetAttribute(VariableRootLoupeData.Attributes.BackLinks);
			attribute?.DataAccess.SetUniqueValue(copy, null);

			return EsResult.OK;
		}
	}
}
