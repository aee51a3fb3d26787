/*
 * Chart logic for a loupe. It can be opened wherever its code and tags are accessible, whatever
 * the call context. It borrows its catalog from the chart logic of the nearest enclosing
 * organization unit. When its editor closes, it drops the loupe's buffered display data.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ChartLogicLoupe : ChartLogic<Loupe>
    {
        public ChartLogicLoupe(Loupe orgUnit) : base(orgUnit)
        {
        }

        #region ChartLogic

        public override bool CanBeOpened(IWorkingContext uiContext, Interfaces.ValidationCallContext callContext)
        {
            // An accessible loupe can be opened anywhere. Therefore, we don't have to check the call context.
            return m_OrgUnit.IsAccessible(AccessArea.CodeAndTags);
        }

        public override ICatalogCollection GetCatalog()
        {
            var logic = Tools.GetService<IChartLogic>(m_OrgUnit.Parent.Find<OrganizationUnit>(false));
            // With no chart logic service on the enclosing unit, the loupe has no catalog and
            // callers get null.
            if (logic == null)
            {
                return null;
            }

            return logic.GetCatalog();
        }

        public override void OnEditorOpened(IViewFrame viewFrame)
        {
        }

        public override void OnEditorClosed(IViewFrame viewFrame)
        {
            // Each editor close discards the loupe's stored locations and sizes, so a reopened
            // editor starts from the attribute values again.
            m_OrgUnit.Factory.DisplayDataBuffer.Clear(m_OrgUnit);
        }

        #endregion
    }
}
