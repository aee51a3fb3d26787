/*
 * Command target and loadable component that serves one command, "PlcSim.CreateSequenceTable".
 * Attach builds an aggregator that maps this command name to CreateSequenceTable. Every
 * ICommandTarget member forwards to that aggregator, so Attach must run before any command call
 * reaches this object. Executing the command creates a new sequence under the first command
 * object, in that object's context, and names it "Sequence table".
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Model = Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.CommandTargets
{
    /// <summary>
    /// Handles the command "PlcSim.CreateSequenceTable" directly.
    /// </summary>
    class SequenceTableFactory : ICommandTarget, IDlc   
    {
        /// <summary>
        /// Assigned only in Attach and null until then; all forwarding members depend on it.
        /// </summary>
        CommandTargetAggregator Handler;

        /// <summary>
        /// Executes the command "PlcSim.CreateSequenceTable".
        /// </summary>
        /// <param name="command">incoming command</param>
        /// <returns>Result of the command</returns>
        CommandResult CreateSequenceTable(ICommand command)
        {
            // The first command object becomes the parent of the new sequence and also supplies
            // the object context.
            var coreObject = (ICoreObject)command.CommandObjects[0];
            Model.Sequence.CreateInstance(coreObject.Context, coreObject).GetAttributes<ICoreAttributes>().Name = "Sequence table";
            // The success result is stored on the command as well as returned. No failure code is
            // produced here, and exceptions from creation propagate to the caller.
            return command.CommandResult = new CommandResult(CommandReturnCodes.Success);
        }

        #region Implementation of ICommandTarget

        /// <summary>
        /// See <see cref="ICommandTarget.CreateMacro"/>.
        /// </summary>
        public string CreateMacro(ICommand command)
        {
            return Handler.CreateMacro(command);
        }

        /// <summary>
        /// See <see cref="ICommandTarget.Execute"/>.
        /// </summary>
        public CommandResult Execute(ICommand command)
        {
            return Handler.Execute(command);
        }

        /// <summary>
        /// See <see cref="ICommandTarget.GetDescription"/>.
        /// </summary>
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Handler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        /// <summary>
        /// See <see cref="ICommandTarget.GetUndoBehavior"/>.
        /// </summary>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Handler.GetUndoBehavior(command);
        }

        /// <summary>
        /// See <see cref="ICommandTarget.IsResponsible"/>.
        /// </summary>
        public bool IsResponsible(ICommand command)
        {
            return Handler.IsResponsible(command);
        }

        /// <summary>
        /// See <see cref="ICommandTarget.UpdateCommandUI"/>.
        /// </summary>
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            return Handler.UpdateCommandUI(command, updateUI);
        }
        #endregion

        #region Implementation of IDlc

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            // Pairs the command name with its handler method; the aggregator then answers Execute,
            // IsResponsible and the other forwarded members for this command.
            Handler = new CommandTargetAggregator {
                new CommandTarget("PlcSim.CreateSequenceTable", CreateSequenceTable)
            };
            return true;
        }
        
        /// <summary>
        /// Unloading is always allowed.
        /// </summary>
        public PreDetachResults CanUnload => PreDetachResults.Ok;
        
        public string ClassName => GetType().ToString();
        
        /// <summary>
        /// Returns null, so no copy is made for another working context.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }
        
        public void Detach()
        {
        }
        
        public void PostAttach()
        {
        }
        
        public void PreDetach()
        {
        }
        
        public IWorkingContext WorkingContext { get; private set; }

        #endregion
    }
}
