/*
 * Domain object for an external variable expression that can be linked to an external core object.
 * On copy it registers itself with a domain copy context. It resolves navigation to a connector
 * end of a matching IO assignment and derives its type info from a property or from its data type
 * attribute. A reference removal schedules a maintenance job. A nested builder creates instances,
 * and two domain attributes validate and map the name and data type stored under the external
 * variable attribute interface; a null name is replaced by a target string resource.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using Editor.Interfaces;
    using Siemens.Automation.DomainServices.DomainGrid;
    using DomainMeta;

    internal sealed class ExternalVariable : Expression, ILinkableObject
    {
        /// <summary>
        /// These ids link the nested attribute classes through Implements, and GetAttribute in
        /// GetTypeInfo reads DataTypeAttributeId.
        /// </summary>
        private const int NameAttributeId = 1;
        private const int DataTypeAttributeId = 9;

        #region Events

        public override void OnCopy(ICoreObject sourceObject, ICopyContext copyContext)
        {
            // After the base copy, a domain copy context records the pairing of source and copy
            // with no parent. Any other copy context gets nothing extra.
            base.OnCopy(sourceObject, copyContext);

            if (copyContext.CustomHandleObject is DomainCopyContext domainCopyContext)
            {
                ExternalVariable sourceVar = DomainFactory.Map<ExternalVariable>(sourceObject, true);
                domainCopyContext.AddCopy(sourceVar, this, null);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Tells, whether deleting this object is allowed.
        /// </summary>
        /// <returns>True, if allowed, false otherwise.</returns>
        public override bool IsDeleteEnabled()
        {
            return true;
        }

        /// <summary>
        /// Determines the context to navigate to
        /// </summary>
        public override IDomainContext GetNavigatorDestination(object contextObject)
        {
            IOAssignment target = DomainFactory.Map<IOAssignment>(contextObject, false);
            if (target != null)
            {
                if (Equals(target.GetSource()))
                    return GetNavigatorDestination(target, true);
                else if (Equals(target.GetSink()))
                    return GetNavigatorDestination(target, false);
                else
                    return new DomainContext(this);
            }

            Expression expression = DomainFactory.Map<Expression>(contextObject, false);
            if (expression != null)
            {
                // An assignment found with true leads to the sink end and one found with false to
                // the source end. This is the opposite pairing from the null-context branch below.
                target = expression.FindIOAssignment(true, this);
                if (target != null)
                    return GetNavigatorDestination(target, false);
                target = expression.FindIOAssignment(false, this);
                if (target != null)
                    return GetNavigatorDestination(target, true);
                return new DomainContext(this);
            }

            if (contextObject == null)
            {
                target = FindIOAssignment(true, null);
                if (target != null)
                    return GetNavigatorDestination(target, true);
                target = FindIOAssignment(false, null);
                if (target != null)
                    return GetNavigatorDestination(target, false);
                return new DomainContext(this);
            }

            return new DomainContext(this);
        }

        /// <summary>
        /// Returns the type information.
        /// </summary>
        public override IIecTypeInfo GetTypeInfo()
        {
            // Resolution order is a ready IIecTypeInfo stored in the TypeInfo property, then a
            // bare IecDataType stored there and wrapped in a new IecTypeInfo, and finally the data
            // type attribute. The final cast requires that attribute to hold an IecDataType.
            object typeInfo = PropertyContainer["FunctionCharts.TypeInfo"]?.PropertyValue;
            if (typeInfo is IIecTypeInfo iecTypeInfo)
                return iecTypeInfo;
            if (typeInfo is IecDataType dataType)
                return new IecTypeInfo(dataType);
            IecDataType iecDataType = (IecDataType)GetAttribute(DataTypeAttributeId);
            return new IecTypeInfo(iecDataType);
        }

        /// <summary>
        /// Overridable to handle reference removals.
        /// </summary>
        public override void OnReferenceRemoved(RefTypes type, bool hooksEnabled)
        {
            // Every reference removal, whatever its type or hook setting, schedules an
            // UnassignedDeletionJob for this variable on the monitor rather than acting
            // immediately.
            Monitor.ScheduleMaintenanceJob(new UnassignedDeletionJob(this), null);
        }

        /// <summary>
        /// Looks up an external variable by its name within the given organizational unit.
        /// </summary>
        public static ICoreObject Lookup(ICoreObject orgUnit, string name)
        {
            // Searches the org unit for ExternalVariableData2 objects whose Representation
            // attribute of IExternalVariableAttributes equals the name. The name attribute below
            // reads and writes that same Representation attribute.
            return Tools.LookupObject(
                orgUnit,
                new TypeId[] { ExternalVariableData2.TypeId },
                typeof(IExternalVariableAttributes).FullName,
                "Representation",
                name);
        }

        #endregion

        #region Public overrides

        /// <summary>
        /// The direction of the connectors for this particular domain object.
        /// </summary>
        public override string GetConnectorLayout(bool asSource)
        {
            return asSource ? "OutOperand" : "InOperand";
        }

        #endregion

        #region Protected overrides

        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerExternalVariable(this);
        }

        #endregion

        #region Private methods

        private IDomainContext GetNavigatorDestination(IOAssignment assignment, bool source)
        {
            // Wraps the chosen end of the assignment in a floating connector and returns that
            // connector's domain context.
            FloatingConnector connector = new FloatingConnector(assignment, source);
            return connector.GetDomainContext();
        }

        #endregion

        #region ILinkableObject

        ICoreObject ILinkableObject.CoreObject => CoreObject;

        RelationId ILinkableObject.RelationId => LinkableObjectData.ExternalObject;

        RelationId ILinkableObject.InverseRelationId => LinkableObjectData.InRelations.LinkableObjects;

        ICoreObject ILinkableObject.ExternalCoreObject
        {
            // Without a core object the getter returns null.
            get
            {
                return CoreObject?.GetLinkedObject(LinkableObjectData.ExternalObject);
            }

            set
            {
                // Any existing external link is removed first, so the relation holds at most the
                // new object, or nothing when value is null. With no core object the setter throws
                // NotSupportedException.
                var coreObject = CoreObject;
                if (coreObject == null)
                    throw new NotSupportedException();

                coreObject.RemoveLinks(LinkableObjectData.ExternalObject);
                if (value != null)
                    coreObject.AddLink(LinkableObjectData.ExternalObject, value);
            }
        }

        /// <summary>
        /// Retrieves the uploaded object linked to this object.
        /// </summary>
        /// <returns>The linked object or null.</returns>
        public object GetExternalObject()
        {
            // A directly linked object wins and is read through
            // ExternalVariableData2.ExternalObject. Otherwise the target system's object info is
            // asked for the display process object, then the object instance, then the object
            // class, and the first non-null value is returned. The result is null when there is no
            // target system or no object info.
            object externalObject = CoreObject.GetLinkedObject(ExternalVariableData2.ExternalObject);
            if (externalObject != null)
            {
                return externalObject;
            }

            TargetSystem targetSystem = GetTargetSystem();
            if (targetSystem == null)
                return null;

            IObjectInfo objectInfo = targetSystem.GetObjectInfo(this);
            if (objectInfo == null)
                return null;

            externalObject = objectInfo.GetPropertyValue((int)ExternalObjectInfo.DisplayProcessObject);
            if (externalObject != null)
                return externalObject;

            externalObject = objectInfo.GetPropertyValue((int)ExternalObjectInfo.ObjectInstance);
            if (externalObject != null)
                return externalObject;

            externalObject = objectInfo.GetPropertyValue((int)ExternalObjectInfo.ObjectClass);
            return externalObject;
        }

        #endregion

        #region Services

        public override object GetService(Type serviceType)
        {
            // The tooltip service is built from this variable's representative; any other service
            // type falls through to the base.
            if (serviceType == typeof(IEsVariableTooltipItem))
                return EsVariableTooltipItem.Create(this, GetRepresentative(), false);

            return base.GetService(serviceType);
        }

        #endregion

        #region Domain builder

        public sealed class Builder : DomainBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId) :
                base(objectParams, parent, aggregationId, AttributeMode.Init)
            { }

            public override IEsResult CreateDomainObject(CreateHookContext hookContext)
            {
                // Creates a fresh ExternalVariable and initializes it through the hook context,
                // using the Init attribute mode passed to the base builder.
                return InitDomainObject(new ExternalVariable(), hookContext);
            }
        }

        #endregion

        #region Domain attributes

        [Implements(NameAttributeId)]
        private sealed class NameAttribute : DomainAttribute
        {
            public override AccessArea Area { get { return AccessArea.DemoModel; } }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                // A null name is replaced by the target's NameNewExternalVariable resource,
                // converted to a string, before it is stored.
                if (value == null)
                {
                    TargetMeta targetMeta = context.Object.Factory.TargetBroker.GetTargetMeta(context.Object);
                    MultiLanguageString multiLanguageString = targetMeta.GetStringResource("NameNewExternalVariable");
                    value = Tools.ConvertToString(multiLanguageString);
                }

                return SetStringValue(context, value, 500);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The name maps to the Representation attribute with no value conversion in either
                // direction.
                return new CoreAttributeAccess(
                    workingContext,
                    typeof(IExternalVariableAttributes),
                    "Representation",
                    null,
                    null);
            }
        }

        [Implements(DataTypeAttributeId)]
        private sealed class DataTypeAttribute : DomainAttribute
        {
            public override AccessArea Area { get { return AccessArea.DemoModel; } }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                // Null and Unspecified skip the check. Any other data type must have a valid
                // TypeDef; otherwise an InvalidDataType result is returned and nothing is stored.
                if (value != null)
                {
                    IecDataType dataType = (IecDataType)value;
                    if (dataType != IecDataType.Unspecified)
                    {
                        TypeDef typeDef = TypeDef.Lookup(dataType);
                        if (!typeDef.IsValid)
                            return new EsResult(ResultCode.InvalidDataType, dataType);
                    }
                }

                return SetValue(context, value);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The data type is held as a byte: one converter casts the IecDataType to byte and
                // the other casts a byte back to IecDataType, so only enum values that fit in a
                // byte survive the round trip.
                return new CoreAttributeAccess(
                    workingContext,
                    typeof(IExternalVariableAttributes),
                    "DataType",
                    princ => { return (byte)(IecDataType)princ; },
                    externalValue => { return ((IecDataType)(byte)externalValue); });
            }
        }

        #endregion
    }
}
