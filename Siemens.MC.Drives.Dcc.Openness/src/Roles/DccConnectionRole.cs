using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Wraps a connection between two pins. It has no properties of its own. The "Source" and
    /// "Sink" relations give a pin role for each endpoint that is a pin, and the role handles the
    /// delete command. The parent is the chart of the block that owns the sink pin, so a sink that
    /// is not a pin leaves the connection with no parent.
    /// </summary>
    internal class DccConnectionRole : DccObjectRole<IConnection>
    {
        public DccConnectionRole(IConnection connection, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(connection, workingContext, parentCacheInitializer)
        {
        }

        //------------------------------------------------------------------------
        #region RoleBase Overrides

        public override IDccPropertyAdapter InternalGetPropertyAdapter(string name)
        {
            // Connections expose no properties, so every name returns null.
            return null;
        }

        protected override IEnumerable<IDccRole> GetRoleSpecificRelatedObjectsIfDefined(string relationName)
        {
            // This is an iterator, so it never returns null. Any unrecognized relation name gives
            // an empty sequence, and each known relation gives zero or one role.
            switch (relationName)
            {
                case "Source":
                    IPin source = DccObject.Source as IPin;
                    if (source != null)
                    {
                        // No parent-cache initializer is passed, so the pin role works out its own
                        // parent when asked.
                        yield return new DccPinRole(source, WorkingContext);
                    }
                    yield break;
                case "Sink":
                    IPin sink = DccObject.Sink as IPin;
                    if (sink != null)
                    {
                        yield return new DccPinRole(sink, WorkingContext);
                    }
                    yield break;
            }
        }

        public override CommandResult Execute(ICommand command)
        {
            if (command.CommandID == "Common.Delete")
            {
                return ExecuteDeleteConnection(command);
            }
            return base.Execute(command);
        }

        protected override IBrowsable GetParentRole()
        {
            // The parent comes only from the sink. A null result is not cached by DccObjectRole,
            // so it is worked out again on every Parent read.
            IPin pinSink = DccObject.Sink as IPin;
            if (pinSink != null)
            {
                return new ChartRole(pinSink.Block.Chart, WorkingContext);
            }
            return null;
        }

        #endregion
        //------------------------------------------------------------------------


        private CommandResult ExecuteDeleteConnection(ICommand command)
        {
            // Assigned without a cast, so IConnection is itself IDeletable. The null check only
            // covers a role built without a connection, and that case reports success.
            IDeletable deletable = DccObject;
            if (deletable != null)
            {
                return Utilities.CreateCommandResult(deletable.Delete() as IEsResult, command.WorkingContext);
            }
            return new CommandResult(CommandReturnCodes.NoError);
        }
    }
}
