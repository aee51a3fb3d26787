/*
 * Routes commands to per-command executors held in one ExecutorContainer, keyed by the command's
 * CommandID. Each public override first rejects a null command, then looks up the executor for
 * that ID and forwards the call, so the container decides which commands this target handles.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    public sealed class DccCommandTarget : AbstractCommandTargetBase
    {
        /// <summary>
        /// Created once per instance and never replaced; CloneDlc builds a fresh target, so a clone
        /// gets its own container and shares nothing with the original.
        /// </summary>
        private readonly ExecutorContainer m_CommandExecutors;

        public DccCommandTarget()
        {
            m_CommandExecutors = new ExecutorContainer();
        }

        public override CommandResult Execute(ICommand command)
        {
            // check the parameters
            ArgumentForSQ.VerifyNotNull(command, nameof(command));

            // Indexes the container without first asking IsResponsible, unlike UpdateCommandUI;
            // the container's indexer decides what happens for an ID with no executor.
            return m_CommandExecutors[command.CommandID].Execute(command);
        }


        public override bool IsResponsible(ICommand command)
        {
            // check the parameters
            ArgumentForSQ.VerifyNotNull(command, nameof(command));

            return m_CommandExecutors.IsResponsible(command.CommandID);
        }

        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // check the parameters
            ArgumentForSQ.VerifyNotNull(command, nameof(command));
            ArgumentForSQ.VerifyNotNull(updateUi, nameof(updateUi));

            // The && short-circuits, so for an unknown CommandID the indexer is never touched and
            // false is returned.
            return m_CommandExecutors.IsResponsible(command.CommandID) &&
                   m_CommandExecutors[command.CommandID].UpdateCommandUI(command, updateUi);
        }

        public override void GetDescription(ICommand command, out MultiLanguageString simpleDescription,
                                            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // check the parameters
            ArgumentForSQ.VerifyNotNull(command, nameof(command));

            // The bool from TryGetDescription is ignored; the three out values are whatever the
            // executor assigned, which C# requires on every path of an out parameter.
            m_CommandExecutors[command.CommandID].TryGetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        /// <summary>
        /// Actual implementation to create a clone of the <see cref="DccCommandTarget"/>.
        /// </summary>
        /// <returns>A created clone of the <see cref="DccCommandTarget"/>.</returns>
        protected override IDlc CloneDlc()
        {
            return new DccCommandTarget();
        }
    }
}
