namespace Siemens.MC.Drives.Dcc.DccLogic.UI
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Siemens.Automation.Basics;
	using Siemens.Automation.Basics.Browsing;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Meta;
	using Siemens.Automation.FrameApplication;
	using Siemens.Automation.FrameApplication.ViewManager;
	using Siemens.Automation.UI.Controls;
	using Siemens.Automation.CommonServices;
	using Siemens.Welrator.FunctionCharts.Editor.Customization;
	using System.Collections.Concurrent;
	using System.Linq;
	using System.Diagnostics.CodeAnalysis;
    using Siemens.MC.Drives.Dcc.Common.Base;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;



    /// <summary>
    /// Implements the editor extension service that is needed to open a PCFC editor panel.
    /// </summary>
    class DccEditorExtensionService : AbstractDlcBase, IEditorExtension, IDccEditorExtensionService
    {
        /// <summary>
        /// Editor managers of the currently open editors.
        /// </summary>
        private readonly IList<DccEditorManager> m_EditorExtensionsTable = new List<DccEditorManager>();

        /// <summary>
        /// Close the editor for a given chart
        /// </summary>
        /// <param name="uChart"></param>
        public void CloseEditor(UChart uChart)
        {
            // Save DomainObject of Chart to ref it in the lambda function for closing editors
            var chartDomainObject = uChart.Program;

            // ToList snapshots the matches because disposing a manager removes it from this table,
            // which must not happen while the table is being enumerated.
            m_EditorExtensionsTable.Where((editor) => object.Equals(editor.DomainObject, chartDomainObject))
                .ToList()
                .ForEach((editorManager) => { editorManager.CloseEditor(); });
        }

        /// <summary>
        /// Called if the edited object (<see cref="Session.EditedObject"/>) or the associated view <paramref name="viewFrame"/> changes.
        /// A (non-localizable) caption must be set for the associated view frame before the manager is created.
        /// </summary>
        /// <param name="editedObject">Object being edited.</param>
        /// <param name="viewFrame">Frame where the view lives.</param>
        /// <returns>Extension manager (if none null is returned).</returns>
        public IDisposable Initialize(IBrowsable editedObject, IViewFrame viewFrame)
        {
            // This is null when the edited object is not a domain object; such a manager never
            // matches in CloseEditor.
            var chartDomainObject = editedObject as IDomainObject;

            // create an editor manger for each new PCFC editor
            var editorManager = new DccEditorManager(Utilities.CheckAndGetProjectWorkingContext(WorkingContext,chartDomainObject), editedObject, viewFrame, (editorMgr) =>
            m_EditorExtensionsTable.Remove(editorMgr));

            // The manager stays tracked until it is disposed, because its dispose delegate removes
            // it from the table.
            m_EditorExtensionsTable.Add(editorManager);
            return editorManager;
        }

        /// <summary>
        /// If this method returns true, then the caption passed to the view frame is ignored when this editor manager is loaded.
        /// Instead a custom caption could be set (maybe later) associated to the editor frame (if not already set).
        /// </summary>
        /// <param name="editedObject">Object being edited.</param>
        /// <param name="editorFrame">Frame of the editor.</param>
        /// <returns>True to use custom caption.</returns>
        public bool UseCustomCaption(IBrowsable editedObject, IEditorFrame editorFrame)
        {
            // Always false, so the caption passed to the view frame is always used.
            return false;
        }
    }
}
