/*
 * Clipboard and drag source for a single domain object, limited by the drag-drop effects given at
 * construction. Copy needs the Copy flag and a design environment; cut needs the Move flag and a
 * deletable object. Each provide method fills the formatter cache through CopyHelper and then
 * records the source view name in the shared data object. DoBeginDrag first narrows the allowed
 * effects and provides data only if any effect remains.
 */
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.CommonServices.ClipboardService;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class DomainClipboardSource : IClipboardSource
    {
        private readonly IDomainObjectInternal m_Object;
        private readonly DragDropEffects m_AllowedEffects;
        private readonly string m_ViewName;

        public DomainClipboardSource(IDomainObjectInternal obj,
                                        DragDropEffects allowedEffects,
                                        string viewName = null)
        {
            m_Object = obj;
            m_AllowedEffects = allowedEffects;
            m_ViewName = viewName;
        }

        /// <summary>
        /// CanCopy also requires the object's context to be a design environment, whereas
        /// ProvideCopyData itself checks only the Copy flag.
        /// </summary>
        public bool CanCopy => (m_AllowedEffects & DragDropEffects.Copy) != 0 &&
                               m_Object.GetContextCoreObject().Context.EnvironmentType == Siemens.Automation.ObjectFrame.EnvironmentType.Design;

        /// <summary>
        /// Cut additionally requires that the object's CanDelete result is OK.
        /// </summary>
        public bool CanCut => (m_AllowedEffects & DragDropEffects.Move) != 0 && m_Object.CanDelete().IsOK;

        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            if ((m_AllowedEffects & DragDropEffects.Copy) != 0)
            {
                CopyHelper.ProvideClipboardData(m_Object, formatterCache, CopyHelper.Method.ProvideCopyData, byRef);
                SetViewName(formatterCache);
            }
        }

        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            if ((m_AllowedEffects & DragDropEffects.Move) != 0)
            {
                CopyHelper.ProvideClipboardData(m_Object, formatterCache, CopyHelper.Method.ProvideCutData, byRef);
                SetViewName(formatterCache);
            }
        }

        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            var allowedEffects = m_AllowedEffects;

            // Link is kept only for an IExpression whose CanAssign(null) is OK; for example,
            // Copy|Link on a non-expression returns just Copy.
            if ((allowedEffects & DragDropEffects.Link) != 0)
            {
                if (!((m_Object as IExpression)?.CanAssign(null).IsOK ?? false))
                {
                    allowedEffects &= ~DragDropEffects.Link;
                }
            }

            // If no effect is left, nothing is put into the cache and 0 is returned.
            if (allowedEffects != 0)
            {
                // Dragged data is always provided by reference.
                CopyHelper.ProvideClipboardData(m_Object, formatterCache, CopyHelper.Method.DoBeginDrag, true);
                SetViewName(formatterCache);
            }
            return allowedEffects;
        }

        /// <summary>
        /// The name goes under the key "FunctionChartsView"; a null view name or a missing shared
        /// data object writes nothing.
        /// </summary>
        private void SetViewName(IFormatterCache formatterCache)
        {
            // remind source view if view names are equal
            if (m_ViewName != null)
                formatterCache.SharedDataObject?.SetData("FunctionChartsView", m_ViewName);
        }
    }
}
