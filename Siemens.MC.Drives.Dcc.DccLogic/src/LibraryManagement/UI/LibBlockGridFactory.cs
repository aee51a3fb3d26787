/*
 * Grid object factory for the catalog grid that works entirely from the GridContext the palette
 * gives the grid as its context object. Root items are the context's collection and lookups go to
 * that same collection, so the grid and the type-ahead search share one prefix match. The factory
 * handles no commands. A double click on a block type performs the same copy-and-drop into the
 * chart as the palette's Enter key.
 */
#region Using-Directives

using System;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.ClipboardService;
using System.Windows.Forms;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using SortOrder = Siemens.Automation.Basics.Browsing.SortOrder;

#endregion

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.UI
{
    class LibBlockGridFactory : AbstractCommandTargetBase, IDomainGridObjectFactory
    {
        #region Structs

        /// <summary>
        /// Carries the editor, the root collection and the owning palette to this factory; as a
        /// struct it is boxed when passed as the grid context, so the factory reads a copy whose
        /// references still point at the same objects.
        /// </summary>
        internal struct GridContext
        {
            public IEsEditor Editor;
            public LibBlockGridCollection Collection;
            public PaletteBase PaletteBase;
        }

        #endregion

        #region IDomainGridObjectFactory Member

        public Object CreateSortCondition(SortOrder[] sortOrders, Object context, string policy)
        {
            throw new NotImplementedException();
        }

        public IDomainGridObjectCollection GetRootItems(Object context, string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            // Any context that is not a GridContext yields no root items.
            if (context is GridContext)
            {
                return ((GridContext)context).Collection;
            }

            return null;
        }

        public void Initialize(string policy)
        {
            //Do nothing
        }

        public bool IsResponsibleForItem(IDomainGridObject item)
        {
            throw new NotImplementedException();
        }

        public IDomainGridObject Lookup(Object context, Object id)
        {
            if (context is GridContext)
            {
                IDomainGridObjectCollection collection = ((GridContext)context).Collection;
                if (null != collection)
                {
                    return collection.Lookup(id);
                }
            }

            return null;
        }

        #endregion

        #region AbstractAdaptableBase

        /// <summary>
        /// Execute reports NotInitialized, and IsResponsible and UpdateCommandUI return false, so
        /// no command is handled here.
        /// </summary>
        public override CommandResult Execute(ICommand command)
        {
            return new CommandResult(CommandReturnCodes.NotInitialized);
        }

        public override bool IsResponsible(ICommand command)
        {
            return false;
        }

        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            return false;
        }

        /// <summary>
        /// The editor's selection is cleared for any GridContext, even when the clicked object is
        /// not a block type, such as a family row; only a block type is then copied into a
        /// formatter cache and dropped as a copy onto the chart's domain object through the
        /// palette's clipboard target.
        /// </summary>
        public void OnGridDoubleClick(Object obj, Object context)
        {
            if (context == null || !(context is GridContext))
            {
                return;
            }

            var gridContext = (GridContext)context;
            gridContext.Editor.ClearSelection();

            var dcbTypeObj = obj as DcbLibType;
            if (dcbTypeObj == null)
            {
                return;
            }

            IClipboardService clipboardSrv = (IClipboardService)base.WorkingContext.DlcManager.Load(DlcServiceIds.s_ClipboardService);
            IFormatterCache cache = clipboardSrv.CreateFormatterCache(Operation.Copy);

            dcbTypeObj.ProvideCopyData(cache, false);

            IDomainObject dcbLibEs = (IDomainObject)gridContext.Editor.ChartLogic.GetService(typeof(IDomainObject));
            gridContext.PaletteBase.GetClipboardTarget().DoDragDrop(dcbLibEs, dcbLibEs,
                                                                    new DragEventArgs(cache.SharedDataObject,
                                                                                      0, -1, -1,
                                                                                      DragDropEffects.Copy,
                                                                                      DragDropEffects.Copy),
                                                                    cache,
                                                                    PasteBehaviour.Copy,
                                                                    MouseButton.Property,
                                                                    null);
        }

        #endregion
    }
}
