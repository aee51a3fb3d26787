/*
 * Adds to the wiring object members what a whole diagram offers: its connections collection, a
 * deleted event, a context menu name per selection, calls before and after a view change,
 * arranging objects, adding objects by type at a location and size, and a clipboard target.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Automation.CommonServices.ClipboardService;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Represents the root object in a function chart, grafcet chart or a program page.
    /// </summary>
    public interface IWiringEditorDiagram : IWiringEditorObject, IWiringEditorBase, IServiceProvider
    {
        event EventHandler<EventArgs> DiagramDeletedEvent;

        IWiringEditorCollection GetConnections();
        string GetContextMenuName(object selection);
        void OnViewChanging();
        void OnViewChanged();
        /// <summary>
        /// arrangeInfo is a struct passed by ref, so values the implementation writes into it reach
        /// the caller's own variable rather than a copy.
        /// </summary>
        bool ArrangeObjects(IList<IWiringEditorArrangeObject> objectsToArrange, ref WiringEditorArrangeInformation arrangeInfo);
        bool CanAddObject(WiringEditorObjectType objectType);
        IWiringEditorObject AddObject(WiringEditorObjectType objectType, Point location, Size size);
        IClipboardTarget GetClipboardTarget();
    }
}
