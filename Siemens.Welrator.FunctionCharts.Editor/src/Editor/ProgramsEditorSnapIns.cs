using System;

using Siemens.Automation.FrameApplication;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Class for Open Editor Snap-Ins of program editor.
    /// </summary>
    sealed internal class ProgramsEditorSnapIns : EditorSnapInsBase
    {
        /// <summary>
        /// The OnResourceChanged for handling deletion.
        /// </summary>
        /// <param name="sender">The program.</param>
        /// <param name="e">The DomainObjectChangedEventArgs.</param>
        private void OnResourceChangedEvent(object sender, DomainObjectChangedEventArgs e)
        {
            // Only deletion is handled, by closing the open editor for the object if there is one.
            // Other changes are ignored.
            if (e.IsDeleted) // Deletion
            {
                //Close the editor for deleted object
                IEditorFrameGroup editorFrameGroup = this.FindOpenEditor(sender, null)?.FrameGroup;

                if(editorFrameGroup != null) {
                   editorFrameGroup.Close();
                }
            }
        }

        /// <summary>
        /// The callback when CFC program frame group closed.
        /// </summary>
        /// <param name="editedObject">The edited object.</param>
        protected override void Closed(object editedObject)
        {
            // Removes the handler added in OpenEditor. Otherwise the object's event would keep
            // this instance referenced and deliver deletions for a closed editor.
            IDomainObject IDomainObject = editedObject as IDomainObject;
            if (IDomainObject != null)
            {
                IDomainObject.ObjectChangedEvent -= this.OnResourceChangedEvent;
            }
            
            base.Closed(editedObject);
        }

        /// <summary>
        /// The overridden functions to open and activate the editors.
        /// </summary>
        /// <param name="commandObject">The command object.</param>
        /// <param name="args">Additonal arguments for the method.</param>
        /// <returns>Success or failure.</returns>
        protected override CommandResult OpenEditor(object commandObject, NameObjectCollection args)
        {
            // If no resource is found for the command object, nothing opens and the result is
            // still OK.
            IFunctionChartsFrame functionChartsFrame = Tools.LoadFunctionChartsFrame(this.WorkingContext);
            
            // retrieve the FCProgram object
            IDomainObject fcObject = functionChartsFrame.GetResource(commandObject);
            if (fcObject != null)
            {
                // check whether there is an open editor we can activate
                string activateViewId = args["View"] as string;
                // args["View"] picks the view to activate. It matches by substring of the view
                // ids, and the last match wins.
                IEditorFrame editorFrame = this.FindOpenEditor(fcObject, args)?.EditorFrame;

                IFrame frameToBeActivated = null;

                if (editorFrame == null)
                {
                    // create a new closable frame group for the program editor
                    IEditorFrameGroup frameGroup = this.CreateEditorFrameGroup();
                    // Failure is returned before any view is shown or any handler is subscribed.
                    if (frameGroup == null)
                    {
                        return new CommandResult(CommandReturnCodes.Failed);
                    }

                    // initialize the frame group
                    frameGroup.BeginInit();
                    EditorSnapInsBase.ViewInfo viewInfo = this.GetViewInfo("Resources", fcObject);
                    
                    
                    // open all views of this class and remember the one that should be activated
                    for (int i = 0; i < viewInfo.ViewIds.Length; ++i)
                    {
                        IFrame addedFrame = frameGroup.Show(viewInfo.ViewIds[i], fcObject);
                        if (!string.IsNullOrEmpty(activateViewId) && viewInfo.ViewIds[i].Contains(activateViewId))
                        {
                            frameToBeActivated = addedFrame;
                        }
                    }

                    // remember the main view
                    IViewFrame mainViewFrame = frameGroup.GetFrameForId<IViewFrame>(viewInfo.MainViewId);

                    // register the frame group
                    MultiLanguageString toolText = new MultiLanguageString("StarterOpenProgramsEditor", typeof(SequenceView));
                    string editorInstanceId = this.CreateEditorInstanceId(fcObject, args);
                    this.RegisterEditor(fcObject, frameGroup, mainViewFrame, toolText, commandObject, editorInstanceId, fcObject);
                    frameGroup.EndInit();

                    // Subscribed only when a new editor is created, so each open editor has one
                    // handler. Reactivating an existing editor adds none.
                    fcObject.ObjectChangedEvent += this.OnResourceChangedEvent;

                    // activate details view if requested
                    if (frameToBeActivated != null)
                    {
                        frameToBeActivated.Activate(true);
                    }
                }
                else
                {
                    // editor exists, just activate it
                    ((IFrame)editorFrame).Activate(true);
                }
            }
            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Which commands this instance can handle.
        /// </summary>
        /// <param name="command">The command to be handled.</param>
        /// <returns>True if this instance can handle the command.</returns>
        public override bool IsResponsible(ICommand command)
        {
            bool isResponsible = false;

            // this EditorSnapIns handles commands with chart sequence or chart folder command objects
            if (command.CommandObjects != null && command.CommandObjects.Count > 0)
            {
                IBrowsable commandObject = command.CommandObjects[0] as IBrowsable;
                // Only the first command object decides responsibility; any further objects are
                // not examined.
                isResponsible = BrowsableHelper.IsTypeOf(commandObject, "Siemens.Welrator.FunctionCharts.Starter.ChartSequence") ||
                    BrowsableHelper.IsTypeOf(commandObject, "Siemens.Welrator.FunctionCharts.S7Dcs.ChartFolder");
            }
            return isResponsible;
        }
    }
   
}
