/*
 * Wraps a DCC block for the Openness layer. It maps property names to adapters and exposes the
 * block's pins as the "Pins" relation. It handles the delete, set-as-predecessor and
 * move-in-runtime-sequence commands, and passes every other command, including creation, to
 * DccObjectRole. The parent is a ChartRole for the block's chart, which the base class caches.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using System;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    internal class DccBlockRole : DccObjectRole<IBlock>
    {
        public DccBlockRole(IBlock block, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(block, workingContext, parentCacheInitializer)
        {
        }

        //------------------------------------------------------------------------
        #region RoleBase Overrides

        public override IDccPropertyAdapter InternalGetPropertyAdapter(string propertyName)
        {
            // PositionX and PositionY share one adapter type. Its bool argument picks the axis:
            // true for X, false for Y.
            switch (propertyName)
            {
                case "Name":
                    return new BlockNameAdapter(this);
                case "Comment":
                    return new BlockCommentAdapter(this);
                case "GenericInputsNumber":
                    return new BlockGenericPinCountAdapter(this);
                case "PositionX":
                    return new StatementPositionAdapter(true, this);
                case "PositionY":
                    return new StatementPositionAdapter(false, this);
                case "Partition":
                    return new StatementPartitionAdapter(this);
            }
            // Unknown property names get no adapter.
            return null;
        }

        protected override IEnumerable<IDccRole> GetRoleSpecificRelatedObjectsIfDefined(string relationName)
        {
            if (relationName == "Pins")
            {
                // Each pin role gets this block role as its parent-cache initializer, so it never
                // rebuilds its parent. Select is lazy, so the roles are built as the sequence is
                // enumerated.
                return DccObject.Pins.Select(pin => new DccPinRole(pin, WorkingContext, this));
            }
            // Relation names other than "Pins" are not defined by this role.
            return null;
        }

        public override CommandResult Execute(ICommand command)
        {
            // Checked before CommandID is read, because every branch depends on it.
            ArgumentForSQ.VerifyNotNull(command, "command");
            switch (command.CommandID)
            {
                case "Common.Delete":
                    return ExecuteDeleteBlock(command);
                case "Openness.SetAsPredecessor":
                    return SetAsPredecessor();
                case "Openness.MoveInRuntimeSequence":
                    return MoveInRuntimeSequence(command);
            }
            return base.Execute(command);
        }

        protected override IBrowsable GetParentRole()
        {
            // A new ChartRole is built here, but DccObjectRole.Parent stores it and calls this
            // only while its cache is null.
            return new ChartRole(DccObject.Chart, WorkingContext);
        }

        #endregion

        /// <summary>
        /// Deletes the block
        /// </summary>
        /// <param name="command">the command to use</param>
        /// <returns>the result of the operation</returns>
        private CommandResult ExecuteDeleteBlock(ICommand command)
        {
            // A block that is not IDeletable is reported as success without any change.
            IDeletable deletable = DccObject as IDeletable;
            if (deletable != null)
            {
                return Utilities.CreateCommandResult(deletable.Delete() as IEsResult, command.WorkingContext);
            }
            return new CommandResult(CommandReturnCodes.NoError);
        }

        private CommandResult SetAsPredecessor()
        {
            UBlock blockLogic = DccObject.PeelAs<UBlock>();
            var statement = blockLogic.BlockStatement;
            // The insert position is set only after CanSetAsInsertPosition reports OK. A failure
            // from either step becomes the command result.
            var esRes = statement.CanSetAsInsertPosition();
            if (esRes.IsOK)
            {
                esRes = statement.SetAsInsertPosition();
            }
            return Utilities.CreateCommandResult(esRes, WorkingContext);
        }

        private CommandResult MoveInRuntimeSequence(ICommand command)
        {
            uint runtimeSequenceNumber;
            UBlock blockLogic;
            try
            {
                // A missing "index" parameter gives null, which Convert.ToUInt32 turns into 0.
                // Values that cannot be converted, such as "abc" (FormatException) or "-1"
                // (OverflowException), give OperationNotSupported.
                runtimeSequenceNumber = Convert.ToUInt32(Utilities.TryGetCommandParameter(command, "index"));
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                // Exception is NOT being logged here! - Leave as is.
                return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
            }

            blockLogic = DccObject.PeelAs<UBlock>();
            var transpose = Common.Tools.Utilities.LoadFunctionChartsFrame(WorkingContext);
            // Moves the block's VariableRoot, as the only object, within the block's own chart to
            // the requested sequence position.
            var moveParams = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.CopyMoveParams(
                new List<Siemens.Welrator.ES.Interfaces.IDomainObject>() { blockLogic.VariableRoot },
                blockLogic.Chart,
                Convert.ToInt32(runtimeSequenceNumber));
            IEsResult result = transpose.Move(moveParams);


            // A failed move returns the move's own result. A successful one is reported as a plain
            // Ok.
            if (!result.IsOK)
                return Utilities.CreateCommandResult(result, WorkingContext);

            return Utilities.CreateCommandResult(SinamicsResult.Ok, WorkingContext);
        }
    }
}
