/*
 * Exposes a block pin to command-based access through property adapters, related-object roles and
 * three commands, and passes every other command to the base class. Publish runs its checks in a
 * fixed order: free parameter number, data type, then connection state. It then publishes the pin
 * if needed, applies an optional parameter number, optionally converts it to a fixed BICO
 * parameter, and returns a role for the pin's parameter. Unpublish removes the BICO setting before
 * unpublishing. Connect validates assignment between the variable members of both pins, rejects
 * BICO inputs, assigns, and wraps the result as a connection role.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters.Pin;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Represents DCC pin
    /// </summary>
    internal class DccPinRole : DccObjectRole<IPin>
    {
        #region Constructor

        public DccPinRole(IPin dccObject, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(dccObject, workingContext, parentCacheInitializer)
        {
        }

        #endregion

        #region DccObjectRole

        /// <summary>
        /// Returns adapter which handles get and set functionality for the specified propertyName. 
        /// </summary>
        public override IDccPropertyAdapter InternalGetPropertyAdapter(string propertyName)
        {
            // Each request builds a new adapter bound to this role, and unknown property names
            // yield null instead of an exception.
            switch (propertyName)
            {
                case ChartEditorConstants.PropertyNames.Name:
                    return new PinNameAdapter(this);

                case ChartEditorConstants.PropertyNames.Comment:
                    return new PinCommentAdapter(this);

                case ChartEditorConstants.PropertyNames.Value:
                    return new PinValueAdapter(this);

                case ChartEditorConstants.PropertyNames.IsInput:
                    return new PinIsInputAdapter(this);

                // These two property names are matched by literal strings instead of
                // ChartEditorConstants.
                case "Invisible":
                    return new PinIsInvisibleAdapter(this);

                case "ForTest":
                    return new PinIsForTestAdapter(this);

                case ChartEditorConstants.PropertyNames.Unit:
                    return new PinUnitAdapter(this);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns roles of DCCobjects, which are    
        /// forming the relation identfied by the specifed relationName. 
        /// </summary>
        protected override IEnumerable<IDccRole> GetRoleSpecificRelatedObjectsIfDefined(string relationName)
        {
            switch (relationName)
            {
                case RelationNames.Connections:
                    // Only connections whose source and sink are both pins are returned, and a new
                    // DccConnectionRole is created on each enumeration.
                    return DccObject.Connections.Where(connection => connection.Sink is IPin && connection.Source is IPin).Select(connection => new DccConnectionRole(connection, WorkingContext));

                case RelationNames.Parameter:
                    // The parameter relation always holds exactly one role, wrapping the pin's
                    // parameter with this pin as parent.
                    return new List<DccParameterRole>() {new DccParameterRole(this.DccObject.Parameter, this.WorkingContext, this)};

                default:
                    // Returns null for any other relation name.
                    return null;
            }
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        public override CommandResult Execute(ICommand command)
        {
            // Command IDs must match these strings exactly.
            switch (command.CommandID)
            {
                case "Openness.Publish":
                    return ExecutePublish(command);

                case "Openness.Unpublish":
                    return ExecuteUnpublish();

                case "Openness.Connect":
                    return ExecuteConnect(command);

                default:
                    return base.Execute(command);
            }
        }



        /// <summary>
        /// Returns the parent of the pin, block
        /// </summary>
        protected override IBrowsable GetParentRole()
        {
            // A new block role is built on every call, without a parent cache initializer.
            return new DccBlockRole(DccObject.Block, WorkingContext);
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Executes publish command
        /// </summary>
        private CommandResult ExecutePublish(ICommand command)
        {
            // Convert.ToBoolean returns false for a null object, so a missing "setAsBico"
            // parameter means no BICO conversion.
            bool isBico = Convert.ToBoolean(Utilities.TryGetCommandParameter(command, "setAsBico"));
            // Kept as an object so that a missing parameter, which comes back as null, skips the
            // renumbering step further down.
            var paramNumberObj = Utilities.TryGetCommandParameter(command, "parameterNumber");

            UBlockPin uBlockPin = DccObject.PeelAs<UBlockPin>();
            // A next free parameter number of 0 means none is available, and this check runs even
            // for pins that are already published.
            if (new ParameterManager(WorkingContext, uBlockPin.DriveObject.CoreObject).GetNextFreeParameterNumber() == 0)
            {
                return Utilities.CreateCommandResult(new SinamicsResult(SinamicsResultCode.INALLOCATION_CONNOT_GET_FREE_PARAM_NUMBER), WorkingContext);
            }

            if (uBlockPin.DataType == Siemens.MC.Drives.Dcc.Common.DataType.DccDataType.UnsignedPointer32)
            {
                //currently traced is not supported for T_U32_C
                return Utilities.CreateCommandResult(new SinamicsResult(SinamicsResultCode.PUBLISH_VARIABLE_TYPE_NOT_SUPPORTED)
                                                        , WorkingContext);
            }

            // Inputs fed by a source and pins connected to a sub-chart interface are rejected
            // before anything is changed.
            if (uBlockPin.IsInput && uBlockPin.IsConnectedToSource ||
                (uBlockPin.IsConnectedToSubChartInterface ||
                 (uBlockPin.IsOutput && uBlockPin.IsConnectedToSubChartInterface)))
            {
                return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
            }
            
            // An already published pin skips this step, so a repeated publish still applies the
            // parameter number and BICO steps below.
            if (!uBlockPin.IsPublished)
            {
                if (!ParameterHandler.GetInstance(WorkingContext, uBlockPin.DriveObject.CoreObject).
                     Publish(WorkingContext, uBlockPin))
                {
                    return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
                }
            }
            
            if (paramNumberObj != null)
            {
                // Convert.ToUInt16 throws OverflowException outside 0 to 65535; for example, 70000
                // fails here instead of returning a result.
                ushort paramNumber = Convert.ToUInt16(paramNumberObj);
                // The number is validated as a string against the pin's parameter, and a publish
                // done above stays in place when validation fails.
                DccUIResult result = new ParameterPropertyValidator
                        (WorkingContext, this.DccObject.Parameter).ValidateParameterNumber(paramNumber.ToString(), out _);
                if (result.IsOK == false)
                {
                    return Utilities.CreateCommandResult(result, WorkingContext);
                }
                uBlockPin.ModifyParameter(WorkingContext, TemplateParameters.KeyParameters.ParameterNumber, paramNumber);
            }

            // Conversion happens only when it is requested and the pin is not yet BICO.
            if (isBico && !uBlockPin.IsBico)
            {
                if (!BicoHandler.GetHandler(WorkingContext, uBlockPin.VariableMember).ChangeToFixedBicoParameter(uBlockPin, true, null))
                {
                    return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
                }
            }
            
            // On success the caller receives a role for the pin's parameter, which reflects any
            // new number or BICO setting.
            DccParameterRole paramRole = new DccParameterRole(this.DccObject.Parameter, this.WorkingContext, this);
            return Utilities.CreateCommandResult(SinamicsResult.Ok, WorkingContext, paramRole);
        }

        /// <summary>
        /// Executes unpublish command
        /// </summary>
        private CommandResult ExecuteUnpublish()
        {
            UBlockPin uBlockPin = DccObject.PeelAs<UBlockPin>();
            // Unpublishing a pin that is not published changes nothing and reports Ok.
            if (uBlockPin.IsPublished)
            {
                // The BICO setting is cleared before the parameter handler unpublishes the pin.
                uBlockPin.UnsetBico(WorkingContext, false);
                if (!ParameterHandler.GetInstance(WorkingContext, uBlockPin.DriveObject.CoreObject).Unpublish
                        (WorkingContext, uBlockPin, true, false))
                {
                    return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
                }
            }

            return Utilities.CreateCommandResult(SinamicsResult.Ok, WorkingContext);
        }

        /// <summary>
        /// Executes createConnectionTo command
        /// </summary>
        /// <param name="command">Connect command</param>
        private CommandResult ExecuteConnect(ICommand command)
        {
            // The partner must be a DccObjectRole<IPin>, and a missing or differently typed
            // partner falls through to OperationNotSupported.
            DccObjectRole<IPin> partnerPin = Utilities.TryGetCommandParameter(command, "partner") as DccObjectRole<IPin>;
            if (partnerPin != null)
            {
                UBlockPin dccPin = this.DccObject.PeelAs<UBlockPin>();
                UBlockPin partner = partnerPin.DccObject.PeelAs<UBlockPin>();

                //check validity before connect
                var result = ((IExpression)dccPin.VariableMember).CanAssign(partner.VariableMember);
                if (!result.IsOK)
                {
                    return Utilities.CreateCommandResult(result, WorkingContext);
                }

                // Runs after CanAssign but before Assign, so rejecting a BICO input on either side
                // leaves both pins unchanged.
                if ((dccPin.IsInput && dccPin.IsBico) || (partner.IsInput && partner.IsBico))
                {
                    return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);
                }

                // The assignment goes from this pin's variable member to the partner's, and result
                // is reused to hold its outcome.
                result = ((IExpression)dccPin.VariableMember).Assign(partner.VariableMember);

                if (! result.IsOK)
                {
                    return Utilities.CreateCommandResult(result, WorkingContext);
                }
                
                // The object carried by the assignment result is wrapped as a UConnection for the
                // returned role.
                DccConnectionRole newConnection = new DccConnectionRole(new UConnection(result.Object), WorkingContext);

                return Utilities.CreateCommandResult(result, WorkingContext, newConnection);
            }

            return Utilities.CreateCommandResult(SinamicsResult.OperationNotSupported, WorkingContext);

        }

        #endregion
    }
}
