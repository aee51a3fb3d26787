/*
 * Represents an SFC chart body. It declares its chart-level settings as domain attributes, each
 * mapped through CoreAttributeAccess onto an ISfcAttributes member, with enum settings stored as
 * bytes. It also declares a relation to its sequencers and a builder dispatch that creates them.
 * Deletion hands every linked sequencer to one SfcDeleteHandler. Create and child-delete triggers
 * schedule a deferrable maintenance job, which adds a sequencer whenever a live SFC has none.
 * Clipboard operations collect dependent objects through ProgramSfcCopyHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.Basics;

using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// This class represents the SFC chart.
    /// </summary>
    internal sealed class Sfc : Body, IConsistencyMaintainer, IMaintenanceJob
    {
        /// <summary>
        /// The operating mode id serves as this attribute's id and is also read by
        /// StepControlModeAttribute in DependsOn and GetEffectiveValue, so all three uses must stay
        /// the same value.
        /// </summary>
        private const int AttributeId_OperatingMode = 11001;
        private const int RelationId_Sequencers = 11501;
        /// <summary>
        /// The sequencer type id is shared by GetChildBuilder and the maintenance job, which
        /// creates a missing sequencer with it.
        /// </summary>
        private const int TypeId_Sequencer = 50;

        /// <summary> The attribute "Operating mode" of the SFC. </summary>
        /// <remarks>This attribute is in fact of a kind, where 
        /// one of the two options is the default. As
        /// the two options are "Run" and "Simulation" and
        /// online testing just means: "Simulation" this
        /// attribute has no material impact on the function
        /// of Run, but only on the functionality of Online
        /// testing. You might well be tempted to change this
        /// implementation such that the "Operation mode"
        /// only stores "Simulation". You should not do that.
        /// It is likely to break the addon project. The
        /// result is copromised variable initialization in
        /// case the user SFC is shifted from running to
        /// online test.
        /// </remarks>
        [DomainMeta.Implements(AttributeId_OperatingMode)]
        private sealed class OperatingModeAttribute : DomainAttribute
        {
            public override object DefaultValue { get { return SfcOperatingMode.Simulation; } }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                // Run and Simulation are passed as the lower and upper bounds for the stored
                // value.
                return SetValueInRange(context, value, SfcOperatingMode.Run, SfcOperatingMode.Simulation);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The core stores the mode as a byte. The first lambda converts the domain enum to
                // a byte and the second converts a byte back to the enum.
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "OperatingMode",
                    v => (byte)(SfcOperatingMode)v, v => (SfcOperatingMode)(byte)v);
            }
        }

        /// <summary> The attribute "Restart mode" of the SFC. </summary>
        [DomainMeta.Implements(11002)]
        private sealed class RestartModeAttribute : DomainAttribute
        {
            public override object DefaultValue { get { return SfcRestartMode.Cold; } }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                // Cold and Warm are passed as the bounds, in the same way as for the operating
                // mode.
                return SetValueInRange(context, value, SfcRestartMode.Cold, SfcRestartMode.Warm);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "RestartMode",
                    v => (byte)(SfcRestartMode)v, v => (SfcRestartMode)(byte)v);
            }
        }

        /// <summary> The attribute "Autostart" of the SFC. </summary>
        [DomainMeta.Implements(11003)]
        private sealed class AutostartAttribute : DomainBoolAttribute
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "Autostart");
            }
        }

        /// <summary> The attribute "Use defaults on cold start" of the SFC. </summary>
        [DomainMeta.Implements(11004)]
        private sealed class UseDefaultsOnStartAttribute : DomainBoolAttribute
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "UseDefaultsOnStart");
            }
        }

        /// <summary> The attribute "Step control mode" of the SFC. </summary>
        [DomainMeta.Implements(11005)]
        private sealed class StepControlModeAttribute : DomainAttribute
        {
            public override int[] DependsOn()
            {
                // Declares the step control mode as dependent on the operating mode, because its
                // allowed range changes with the operating mode, as InRange shows.
                return new int[] { AttributeId_OperatingMode };
            }

            public override object DefaultValue { get { return StepControlMode.SingleStep; } }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                // In Adjust mode the caller's value is discarded and the currently stored value is
                // rechecked against the operating mode instead.
                if (context.Mode == AttributeMode.Adjust)
                    value = DataAccess.ReadValue(context.Object);

                if (value != null)
                {
                    var stepControlMode = (StepControlMode)value;
                    // GetEffectiveValue is used for the operating mode, so the check sees the
                    // value that is taking effect in this context, not necessarily the stored one.
                    var operatingMode = (SfcOperatingMode)context.GetEffectiveValue(AttributeId_OperatingMode);
                    if (!InRange(stepControlMode, operatingMode))
                    {
                        // An explicit set that is out of range fails, and the error reports
                        // SingleStep and SfcBreakpoint as the bounds. During Adjust, the value is
                        // cleared to null instead of failing.
                        if (context.Mode != AttributeMode.Adjust)
                            return new EsResult(ResultCode.Value_out_of_range, StepControlMode.SingleStep, StepControlMode.SfcBreakpoint);
                        else
                            value = null;
                    }
                }

                // A null value skips the range check and is stored as null.
                context.SetValue(Id, value);
                return EsResult.OK;
            }

            private static bool InRange(StepControlMode stepControlMode, SfcOperatingMode operatingMode)
            {
                // Outside Run, every value from SingleStep through SfcBreakpoint is allowed. Under
                // Run, only those two endpoint values pass, so any value lying strictly between
                // them is accepted in Simulation but rejected in Run.
                return operatingMode != SfcOperatingMode.Run
                    ? (stepControlMode >= StepControlMode.SingleStep && stepControlMode <= StepControlMode.SfcBreakpoint)
                    : (stepControlMode == StepControlMode.SingleStep || stepControlMode == StepControlMode.SfcBreakpoint);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "StepControlMode",
                    v => (byte)(StepControlMode)v, v => (StepControlMode)(byte)v);
            }
        }

        /// <summary> The attribute "Command output" of the SFC. </summary>
        [DomainMeta.Implements(11006)]
        private sealed class CommandOutputAttribute : DomainBoolAttribute
        {
            /// <summary>
            /// Command output is the only flag here that overrides the default, making it true.
            /// </summary>
            public override Object DefaultValue { get { return true; } }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "CommandOutput");
            }
        }

        /// <summary> The attribute "Cyclic operation" of the SFC. </summary>
        [DomainMeta.Implements(11007)]
        private sealed class CyclicOperationAttribute : DomainBoolAttribute
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "CyclicOperation");
            }
        }

        /// <summary> The attribute "Time monitoring" of the SFC. </summary>
        [DomainMeta.Implements(11008)]
        private sealed class TimeMonitoringAttribute : DomainBoolAttribute
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ISfcAttributes), "TimeMonitoring");
            }
        }

        /// <summary> The sequencers contained in this SFC. </summary>
        [DomainMeta.Implements(RelationId_Sequencers)]
        private sealed class SequencersRelation : DomainRelation
        {
            /// <summary>
            /// The relation reports its own id as its sequence id.
            /// </summary>
            public override int SequenceId { get { return RelationId_Sequencers; } }

            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Binds the core SfcData.Sequencers relation to the micro-model ProgramSfcData
                // sequencer relation.
                return new CoreRelationAccess(SfcData.Sequencers, MicroModel.ProgramSfcData.Relations.Sequencers, 0); 
            }
        }

        public Sfc()
            : base()
        {
        }

        #region IDomainObject implementation
        public override IEsResult PrepareDelete(DeleteSet deleteSet)
        {
            // One handler instance is shared by all sequencers of this SFC.
            // Sequencer.PrepareDelete calls the same PrepareSequencer for a single sequencer.
            SfcDeleteHandler sterrat = new SfcDeleteHandler(deleteSet);
            // The using block disposes the linked collection once every sequencer has been handed
            // over. The method returns OK whatever PrepareSequencer does.
            using (ICoreObjectCollection sequencers = CoreObject.GetLinkedObjects(SfcData.Sequencers, GetLinkedObjectsFlags.KeepCoordinatorsAlive))
            {
                foreach (ICoreObject sequencer in sequencers)
                    sterrat.PrepareSequencer(sequencer);
            }

            return EsResult.OK;
        }

        protected override IPropertyContainer CreatePropertyContainer()
        {
            // The container is built from the parent and this SFC. Unlike the sequencer's
            // container, there is no null check on the parent here.
            return new PropertyContainerProgramSfc(Parent, this);
        }
        #endregion



        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            switch (objectParams.TypeId)
            {
                case TypeId_Sequencer:
                    // Sequencer children are built under the Sequencers relation. Any other type
                    // id falls through to the base builder lookup.
                    return new Sequencer.Builder(objectParams, this, RelationId_Sequencers);
            }
            return base.GetChildBuilder(objectParams);
        }


        #region Services
        public override object GetService(Type serviceType)
        {
            // A service from the owning Program's body services takes precedence. If the parent is
            // not a Program, or the Program returns null, the base lookup is used.
            var bodyService = (this.Parent as Program)?.GetBodyService(serviceType);
            return bodyService ?? base.GetService(serviceType);
        }
        #endregion

        #region IConsistencyMaintainer implementation
        void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects)
        {
            // Only the Create and DeleteChild bits are forwarded to the monitor, so all other
            // trigger kinds are masked out before the job is scheduled.
            Monitor.TriggerMaintenanceJob(this, triggers & (MaintenanceTriggers.Create | MaintenanceTriggers.DeleteChild));
        }
        #endregion


        #region IMaintenanceJob implementation
        /// <summary>
        /// The job may be deferred, so the one-sequencer rule can be restored later rather than
        /// inside the triggering operation.
        /// </summary>
        bool IMaintenanceJob.Deferrable { get { return true; } }

        IEnumerable<object> IMaintenanceJob.GetInconsistentObjects()
        {
            // The SFC itself is the only object reported as inconsistent.
            return new[] { this };
        }

        IEsResult IMaintenanceJob.Execute(object args)
        {
            // A deleted SFC must not receive a new sequencer, so the job ends successfully without
            // doing anything.
            if (IsDeleted)
                return EsResult.OK;

            // Keeps at least one sequencer per SFC. When the count is zero, for example after the
            // last sequencer is deleted, one is created with hooks disabled. A count of one or
            // more leaves the chart unchanged.
            if (Tools.GetLinkedObjectCount(CoreObject, SfcData.Sequencers) == 0)
            {
                var creator = new DomainCreator(false, HookCallContext.NoHooking);
                // The creation result is returned as the job result, so a failed creation is
                // reported rather than ignored.
                return creator.CreateInstance((DomainObject)this, new ObjectParams(TypeId_Sequencer));
            }

            return EsResult.OK;
        }
        #endregion


        #region Copy Cut Paste
        /// <summary> Gets related objects for clipboard operations </summary>
        /// <returns>An enumerator containing the related objects.</returns>
        public override IEnumerable GetRelatedClipboardObjects()
        {
            // The HashSet collapses objects that CollectDependencies reports more than once. The
            // order of the enumeration is not defined.
            HashSet<object> dependencies = new HashSet<object>();
            ProgramSfcCopyHandler.CollectDependencies(CoreObject, obj => dependencies.Add(obj));

            return dependencies;
        }
        #endregion
    }
}
