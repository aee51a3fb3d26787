/*
 * Handles two function chart commands on symbolic references: one resolves each reference and
 * reports the outcome as feedback messages, the other deletes the references through the function
 * charts frame. Both start from the command's selected objects, which GetSymbolicReferences
 * expands lazily into the references they own or point to. The same expansion decides whether the
 * commands are shown and enabled. Commands with other ids are left for dispatch to other targets.
 */
using System.Linq;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.Services;
using Siemens.Automation.ProjectManager.ProjectStructure;
using Siemens.Welrator.ES.Diagnostics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.FolderSystem;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ProjectStructure;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Resources;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.SystemServices;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class SymbolicReferencesCommands : FunctionChartsCommandTarget
    {
        private SymbolicReferencesCommands()
        { }

        public override bool IsResponsible(ICommand command)
        {
            // Claims every command; unknown ids are then declined in UpdateCommandUI and
            // ExecuteProtected.
            return true;
        }

        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            switch(command.CommandID)
            {
                case "FunctionCharts.CloseSymbolicReferences":
                case "FunctionCharts.DeleteSymbolicReferences":
                    // Any stops at the first reference found, so a UI update runs the lazy
                    // expansion only as far as needed.
                    bool hasSymbolicReferences = GetSymbolicReferences(command).Any();
                    updateUi.Enabled = hasSymbolicReferences;
                    updateUi.Visible = hasSymbolicReferences;
                    return true;
            }
            return false;
        }

        protected override CommandResult ExecuteProtected(ICommand command)
        {
            switch(command.CommandID)
            {
                case "FunctionCharts.CloseSymbolicReferences":
                    return CloseSymbolicReferences(command);
                case "FunctionCharts.DeleteSymbolicReferences":
                    return DeleteSymbolicReferences(command);
            }
            // For any other command id the result asks for further dispatch instead of handling
            // the command.
            return new CommandResult(CommandReturnCodes.CommandResultDispatch);
        }

        private CommandResult CloseSymbolicReferences(ICommand command)
        {
            // TryResolve is called once per reference, and each resolution it returns produces one
            // feedback message, with the reference's representative passed along as orgUnit.
            SetUndoText(command, UndoText.GetString("UndoCloseSymbolicReferences"));
            foreach(ISymbolicReference symRef in GetSymbolicReferences(command))
            {
                IDomainObject orgUnit = ((IDomainObject)symRef).GetRepresentative();
                IEsResult<IList<SymbolicReferenceResolution>> r = symRef.TryResolve();
                foreach(SymbolicReferenceResolution resolution in r.ReturnValue)
                {
                    ShowResolveFeedback(resolution.Path, resolution.Sink, orgUnit, resolution.Result);
                }
            }
            return new CommandResult(CommandReturnCodes.CommandResultContinue);
        }

        private CommandResult DeleteSymbolicReferences(ICommand command)
        {
            SetUndoText(command, UndoText.GetString("UndoDeleteSymbolicReferences"));
            IFunctionChartsFrame frame = Common.Tools.LoadFunctionChartsFrame(WorkingContext);
            // All collected references go to the frame in a single Delete call, and its result
            // becomes the command result.
            IEsResult result = frame.Delete(GetSymbolicReferences(command));
            return result.ToCommandResult();
        }

        private void ShowResolveFeedback(string path, IDomainObject sink, IDomainObject orgUnit, IEsResult result)
        {
            IFunctionChartsFrame frame = Common.Tools.LoadFunctionChartsFrame(WorkingContext);
            // The navigator is attached to the message together with the resolution path and the
            // sink's path.
            ILocationNavigator navigator = frame.GetLocationNavigator(sink, orgUnit);
            IMessageCell feedback = EsResultHelper.ShowFeedbackMessage("FunctionCharts", 
                                                                          result.IsOK ? "SymbolicReferenceResolved" : "SymbolicReferenceNotResolved",  
                                                                          new MessageCellParameters(navigator, new object[] { path, Welrator.FunctionCharts.Logic.Common.PathHelper.GetPath(sink) }), 
                                                                           null, 
                                                                           WorkingContext, 
                                                                           null, 
                                                                           FeedbackDisplayFlags.ShowDirect);

            // On failure the detailed result is shown as a further message, with the first message
            // passed along with it.
            if(!result.IsOK)
            {
                EsResultHelper.ShowFeedbackMessage(result, 
                                                      WorkingContext, 
                                                      feedback, 
                                                      null);
            }
        }

        /// <summary>
        /// Lazily yields references for each selected object by its type id; objects without an
        /// IDomainObject service or of any other type add nothing, and duplicates are not removed.
        /// </summary>
        private static IEnumerable<IDomainObject> GetSymbolicReferences(ICommand command)
        {
            foreach(object o in GetCommandObjects(command))
            {
                IDomainObject arg = Welrator.FunctionCharts.Logic.Common.Tools.GetService<IDomainObject>(o);
                if(arg == null) {  continue;  }
                switch(arg.GetObjectType().Id)
                {
                    case 6:  // SubroutineStructureInformation
                    case 48: // ModuleStructuring
                        // Structuring objects reach their references through a linked structure
                        // object; the using block disposes the linked collection even when a
                        // caller stops early and disposes the enumerator.
                        IDomainObject structure = arg.GetLinkedObject(5503);
                        using(IDomainObjectCollection symRefs = structure.GetLinkedObjects(20503))
                        {
                            foreach(IDomainObject symRef in symRefs)
                            {
                                yield return symRef;
                            }
                        }
                        break;
                    case 46: // SymbolicReference
                        yield return arg;
                        break;
                    case 23: // Expression
                    case 27: // Section
                        // For expressions and sections, a reference is yielded only when the first
                        // object under link 15502 has a link 30503 to an object of type 46; a
                        // missing link at either step yields nothing.
                        IDomainObject flags = (arg as IDomainObject).GetFirstLinkedObject(15502);
                        IDomainObject symRefFromFlags = flags != null ? flags.GetLinkedObject(30503) : null;
                        if(symRefFromFlags != null && symRefFromFlags.GetObjectType().Id == 46) // SymbolicReference
                        {
                            yield return symRefFromFlags;
                        }
                        break;
                }
            }
        }
    }
}
