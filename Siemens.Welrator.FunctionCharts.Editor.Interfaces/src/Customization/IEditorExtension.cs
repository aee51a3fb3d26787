/*
 * Contract for an editor add-on: Initialize receives the edited object and view frame and returns
 * an IDisposable, and UseCustomCaption answers yes or no about the caption.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication;


namespace Siemens.Welrator.FunctionCharts.Editor.Customization
{
    public interface IEditorExtension
    {
        IDisposable Initialize(IBrowsable editedObject, IViewFrame viewFrame);

        bool UseCustomCaption(IBrowsable editedObject, IEditorFrame editorFrame);        
    }
}
