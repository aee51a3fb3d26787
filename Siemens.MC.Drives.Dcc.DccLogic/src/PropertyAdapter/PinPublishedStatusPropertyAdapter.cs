/*
 * Exposes a block pin's publishing state as an editable property with three values: not published,
 * published, or published as BiCo. Reading maps the pin's IsPublished and Parameter.IsBico flags
 * to a PublishedStatus for the two published-status property names. Writing picks an undo text
 * from the target state and the pin's current state, then runs ExecuteCommand between the start
 * and end of a multi-command. SetValueWithoutCommand does the actual publish, unpublish or BiCo
 * switch through the drive object's parameter handler and the BiCo handler. Editing is disabled
 * while the device is online and blocked when the pin is neither published nor publishable.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using System;
using System.ComponentModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    // Property that holds all detailed information about the publishing status(published, not published, bico) of a pin
    internal class PinPublishedStatusPropertyAdapter : PropertyAdapterBase
    {
        #region Fields

        private readonly TypeConverter m_Converter;
        private readonly IPin m_Pin;
        private readonly ITextProvider m_TextProvider;
        #endregion

        #region Constructor

        /// <summary>
        /// The base adapter is bound to the domain object of the pin seen as a CfcPin and is given
        /// the PublishedStatus type. The IPin is kept separately for its state and name.
        /// </summary>
        public  PinPublishedStatusPropertyAdapter(PinPropertyContainer container, IPin pin, string propertyName, TypeConverter converter, ITextProvider textProvider)
            : base(container, pin.PeelAs<CfcPin>().DomainObject, propertyName, null, typeof(PublishedStatus), false)
        {
            this.m_Pin = pin;
            this.m_Converter = converter;
            this.m_TextProvider = textProvider;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets a value indicating whether [enable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable]; otherwise, <c>false</c>.
        /// </value>
        public override bool Enable
        {
            // Queries the online state on every read, so the property becomes editable again as
            // soon as the device goes offline.
            get
            {
                //Disable when the device is online
                var isOnline = OnlineChange.OnlineChangeGatekeeper.IsDeviceOnline(this.DomainObject, this.WorkingContext);
                return !(isOnline);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PinPublishedStatusPropertyAdapter"/> is readonly.
        /// The status is readonly unless the pin is published or can be published.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if readonly; otherwise, <c>false</c>.
        /// </value>
        public override bool ReadOnly
        {
            // Read-only whenever the base says so or the pin is neither published nor publishable.
            // In the remaining case the read-only flag of the context of the block's variable root
            // decides.
            get
            {
                var pin = this.m_Pin.PeelAs<UBlockPin>();
                if (!base.ReadOnly && (pin.IsPublished || pin.CanBePublished))
                {
                    return pin.Block.VariableRoot.MapToCoreObject().Context.IsReadOnly;
                }
                return true;
            }
        }

        #endregion

        #region Methods

        public override object PropertyValue
        {
            // Only the combo and radio variants carry a value, and any other property name yields
            // null. An unpublished pin is NotPublished whatever its parameter. A published pin is
            // PublishedAsBico or Published, depending on whether its parameter is BiCo.
            get
            {
                object returnValue = null;
                switch (this.PropertyNameId)
                {
                    case "Target.PublishedStatusCombo":
                    case "Target.PublishedStatusRadio":
                        if (!this.m_Pin.IsPublished)
                        {
                            returnValue = PublishedStatus.NotPublished;
                        }
                        else
                        {
                            if (this.m_Pin.Parameter.IsBico)
                            {
                                returnValue = PublishedStatus.PublishedAsBico;
                            }
                            else
                            {
                                returnValue = PublishedStatus.Published;
                            }
                        }
                        break;
                    default:
                        returnValue = null;
                        break;
                }
                return returnValue;
            }
            set
            {
                // Writes are dropped while SafeReadOnly holds, before any undo text or command is
                // created.
                if (this.SafeReadOnly)
                {
                    return;
                }

                var pinName = this.m_Pin.Name;
                MultiLanguageString undoText = new MultiLanguageString(Resources.UndoText_ParameterChanged, pinName);

                switch (this.PropertyNameId)
                {
                    case "Target.PublishedStatusCombo":
                    case "Target.PublishedStatusRadio":
                        PublishedStatus publishedStatus = (PublishedStatus)value;

                        // The undo text names the transition from the current state. For example,
                        // an unpublished pin set to PublishedAsBico reads as publish as BiCo,
                        // while an already published pin reads as a type change to BiCo. The two
                        // BiCo texts come from the injected text provider, the others from
                        // Resources.
                        switch (publishedStatus)
                        {
                            case PublishedStatus.NotPublished:
                                undoText = new MultiLanguageString(Resources.UndoText_Unpublish, pinName);
                                break;
                            case PublishedStatus.PublishedAsBico:
                                if (!this.m_Pin.IsPublished)
                                {
                                    undoText = new MultiLanguageString(m_TextProvider["UndoText_PublishAsBico"], pinName);
                                }
                                else
                                {
                                    undoText = new MultiLanguageString(m_TextProvider["UndoText_ParameterTypeChangeToBico"], pinName);
                                }
                                break;
                            case PublishedStatus.Published:
                                // For plain publishing the wording also depends on direction:
                                // inputs become input parameters and outputs become display
                                // parameters, each either newly published or changed in type.
                                if (this.m_Pin.IsInput)
                                {
                                    if (!this.m_Pin.IsPublished)
                                    {
                                        undoText = new MultiLanguageString(Resources.UndoText_PublishInput, pinName);
                                    }
                                    else
                                    {
                                        undoText = new MultiLanguageString(Resources.UndoText_ParameterTypeChangeToInputParameter, pinName);
                                    }
                                }
                                else
                                {
                                    if (!this.m_Pin.IsPublished)
                                    {
                                        undoText = new MultiLanguageString(Resources.UndoText_PublishOutput, pinName);
                                    }
                                    else
                                    {
                                        undoText = new MultiLanguageString(Resources.UndoText_ParameterTypeChangeToDisplayParameter, pinName);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
                //Register command
                ICommandProcessor dis = this.CommandProcessor;
                ICommand command = dis.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.DccParameterMultiCommand");
                dis.StartMultiCommand(command, undoText);
                ExecuteCommand(value);
                dis.EndMultiCommand(command);
            }
        }

        /// <summary>
        /// A converter passed to the constructor takes precedence, and a null one falls back to the
        /// base converter.
        /// </summary>
        public override TypeConverter TypeConverter
        {
            get
            {
                if (m_Converter != null)
                {
                    return m_Converter;
                }
                else
                {
                    return base.TypeConverter;
                }
            }
        }

        /// <summary>
        /// Applies the status directly without creating a command, getting the parameter handler
        /// for the pin's drive object on each call. The value is unboxed to PublishedStatus, so
        /// null throws NullReferenceException and a value of another type throws
        /// InvalidCastException.
        /// </summary>
        public override void SetValueWithoutCommand(object value)
        {
            bool hasSucceded = true;
            var pin = this.m_Pin.PeelAs<UBlockPin>();

            string propertyName = this.PropertyNameId;
            switch (propertyName)
            {
                case "Target.PublishedStatusCombo":
                case "Target.PublishedStatusRadio":
                    PublishedStatus publishedStatus = (PublishedStatus)value;
                    ParameterHandler ph = ParameterHandler.GetInstance(this.WorkingContext, pin.DriveObject.CoreObject);
                    switch (publishedStatus)
                    {
                        // A pin without a parameter definition is left unchanged, and the call
                        // still ends without error.
                        case PublishedStatus.NotPublished:
                            //its not possible to unpublish the pin, when no parameter definition is available for this parameter (e.g p132x)
                            var parameterDefinitionOpt = ph.GetParameterDefinition(pin, this.WorkingContext);
                            if (parameterDefinitionOpt == null)
                            {
                                break;
                            }
                            //before unpublish, handle the connection of the pins
                            pin.UnsetBico(this.WorkingContext);
                            ph.Unpublish(this.WorkingContext, pin, true);
                            break;
                        // Publishing and switching to a fixed BiCo parameter are separate steps. A
                        // published non-BiCo pin is only switched, and a pin that is already BiCo
                        // is left alone. The switch runs even when Publish returned false, and
                        // that failure surfaces only in the exception at the end.
                        case PublishedStatus.PublishedAsBico:
                            //only publish the pin when it is not published already
                            if (!pin.IsPublished)
                            {
                                hasSucceded &= ph.Publish(this.WorkingContext, pin);
                            }

                            if (!pin.IsBico)
                            {
                                var bicoHandler = BicoHandler.GetHandler(this.WorkingContext, pin.VariableMember);
                                bicoHandler.ChangeToFixedBicoParameter(pin, true);
                            }
                            break;
                        // An unpublished pin is published. A published BiCo pin loses its BiCo
                        // state but stays published. A published non-BiCo pin is left as it is.
                        case PublishedStatus.Published:
                            if (!pin.IsPublished)
                            {
                                hasSucceded &= ph.Publish(this.WorkingContext, pin);
                            }
                            else if (pin.IsBico)
                            {
                                pin.UnsetBico(this.WorkingContext);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    // Any other property name counts as failure and leads to the ArgumentException
                    // below.
                    hasSucceded = false;
                    break;
            }

            // The exception is thrown only after all steps of the chosen case have run. A
            // PublishedStatus value outside the three handled ones falls to default and returns
            // without error.
            if (!hasSucceded)
            {
                throw new ArgumentException(String.Format("Error: PropertyAdapter:SetValueWithoutCommand({0}) for attribute:{1}", value, this.PropertyNameId));
            }
        }

        #endregion
    }
}
