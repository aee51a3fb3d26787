/*
 * Checks and applies attribute changes on chart objects. The check rejects any edit of a
 * know-how-protected chart. Unless validation is suppressed through the hook semaphore, it also
 * validates new names of programs and variable roots and refuses name changes of external
 * variables. The execute step routes program and variable root renames, and every variable member
 * change, to the matching wrapper. It creates change infos unless the value of a published pin
 * changed. For renames, it also sends a pin structure notification and registers the object for
 * undo/redo.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class OnChangeAttributeHook : AbstractHookHandler<OnChangeAttributeHookParameter>
    {
        private readonly IESObjectWrapperFactory m_WrapperFactory;

        /// <summary>
        /// Combines the plain ES wrapper factory with the given business logic factory;
        /// ExecuteHookTemplate creates pin wrappers through it.
        /// </summary>
        public OnChangeAttributeHook(DccHookContext dccHookContext, IUndoBreaker undoBreaker, IDccObjectBLFactory objectBLFactory) : base (dccHookContext, undoBreaker)
        {
            IESObjectWrapperFactory baseFactory = new ESObjectWrapperFactory();
            m_WrapperFactory = new CompoundFactory(baseFactory, objectBLFactory);
        }

        /// <summary>
        /// Returns the first rejection found, or Ok. Name checks pass the new value to
        /// UStatement.ValidateName.
        /// </summary>
        protected override IEsResult CheckHookTemplate (IWorkingContext workingContext, OnChangeAttributeHookParameter hookParameter)
        {
            IDomainObject domainObject = hookParameter.CfcObject;

            // check if CHKP (in the presence of InsertMode.Copy) is set.
            // interestingly, this currently has two advantages, over the more low-level "CheckKhProtectionConsistency"-hook evaluation at the DB level:
            // - first, we can block editing in Receivers, like DCC Blocks.
            // - second, we don't have to deal with the Insept error that results, when attempting an edit in Receivers, which we cannot revert, despite UndoBreaking.
            // - the only bit that will break (as of now), would be the regular Chart-editing at the root chart of the sender chart.
            if (UChart.IsChart(domainObject) &&
                new UChart (domainObject).IsChartKnowHowProtected)
            {
                return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_EditingIsNotSupported);
            }

            // While the EschewValidation category is locked, only the know-how protection check
            // above applies.
            if (!HookSemaphore.Instance.IsLocked (HookSemaphoreCategory.EschewValidation))
            {
                switch(domainObject.GetObjectType().Id)
                {
                    case DomainObjectIds.Program.Type:
                        if (hookParameter.AttributeId == DomainObjectIds.Common.Attributes.Name)
                            return UStatement.ValidateName(hookParameter.Value);
                        break;
                    case DomainObjectIds.VariableRoot.Type:
                        if (hookParameter.AttributeId == DomainObjectIds.Common.Attributes.Name)
                            return UStatement.ValidateName(hookParameter.Value);
                        break;
                    case DomainObjectIds.ExternalVariable.Type:
                        if (hookParameter.AttributeId == DomainObjectIds.ExternalVariable.Attributes.Name)   //changing the physical address
                            return new SinamicsResult(SinamicsResultCode.OperationNotSupported, ResultFlags.IsInternal);
                        break;
                }
            }
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// A failed wrapper result is returned at once, with no change infos and no notification.
        /// Other object types or attributes leave the result Ok and still reach the change info and
        /// notification steps.
        /// </summary>
        protected override IEsResult ExecuteHookTemplate (IWorkingContext workingContext, OnChangeAttributeHookParameter hookParameter, bool collectChangeInfos, out IEnumerable<ChangeInfo> changeInfos)
        {
            changeInfos = Enumerable.Empty<ChangeInfo>();
            IEsResult result = SinamicsResult.Ok;

            var isUnpublishedParameterChange = false;

            IDomainObject domainObject = hookParameter.CfcObject;
            switch (domainObject.GetObjectType().Id)
            {
                case DomainObjectIds.Program.Type:
                    {
                        if (hookParameter.AttributeId == DomainObjectIds.Common.Attributes.Name)
                        {
                            UChart uChart = new UChart(domainObject);
                            result = uChart.OnChangeAttributeName(HookMode.Execute, workingContext);
                        }
                    }
                    break;
                case DomainObjectIds.VariableRoot.Type:
                    {
                        if (hookParameter.AttributeId == DomainObjectIds.Common.Attributes.Name)
                        {
                            UBlock uBlock = new UBlock(domainObject);
                            result = uBlock.OnChangeAttribute(hookParameter, workingContext);
                        }
                    }
                    break;
                case DomainObjectIds.VariableMember.Type:
                    {
                        // The created pin must unwrap to UBlockPin; otherwise a
                        // NotImplementedException is thrown.
                        var uBlockPin = m_WrapperFactory.CreatePin (domainObject, null).PeelAs<UBlockPin>() ?? throw new System.NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which failed!");
                        result = uBlockPin.OnChangeAttribute (hookParameter, hookParameter.TargetSystemData, workingContext);
                        isUnpublishedParameterChange = IsParameterValueChange(hookParameter, uBlockPin);
                    }
                    break;
            }

            if (!result.IsOK)
                return result;

            // A value change on a published pin yields no change infos, even when they are
            // requested.
            if (collectChangeInfos && !isUnpublishedParameterChange)
            {
                changeInfos = ChangeInfoFactory.CreateChangeInfo (hookParameter);
            }

            NotifyTechTraceIfRelevant (workingContext, hookParameter);

            return result;
        }

        /// <summary>
        /// Only name changes of variable members, variable roots and programs count. For these, the
        /// drive object of the change gets a pin structure change notification, and the changed
        /// object is registered for undo/redo.
        /// </summary>
        private static void NotifyTechTraceIfRelevant(IWorkingContext workingContext, OnChangeAttributeHookParameter change)
        {
            var id = change.CfcObject.GetObjectType().Id;
            var isRelevant = false;
            if (id == DomainObjectIds.VariableMember.Type
                && change.AttributeId == DomainObjectIds.Common.Attributes.Name)
                isRelevant = true;
            if (id == DomainObjectIds.VariableRoot.Type
                && change.AttributeId == DomainObjectIds.Common.Attributes.Name)
                isRelevant = true;
            if (id == DomainObjectIds.Program.Type
                && change.AttributeId == DomainObjectIds.Common.Attributes.Name)
                isRelevant = true;
            if (isRelevant)
            {
                var uDriveObject = change.GetDriveObject (workingContext);
                NotificationPublisher.FirePinStructureChangeNotification (workingContext, uDriveObject.CoreObject);
                UndoRedoNotifier.RegisterForUndoRedo (workingContext, change.CfcObject);
            }
        }

        /// <summary>
        /// True only for a change of the value attribute on a pin that is published.
        /// </summary>
        private bool IsParameterValueChange (OnChangeAttributeHookParameter hookParameter, UBlockPin uBlockPin)
        {
            return hookParameter.AttributeId == DomainObjectIds.VariableMember.Attributes.Value && uBlockPin.IsPublished;
        }
    }
}
