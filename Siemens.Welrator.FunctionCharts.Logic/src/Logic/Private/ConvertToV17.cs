/*
 * Static migration steps that run over the descendants of a resource: repairing loupes,
 * partitioning function charts, moving expando attributes into ExtraAttributes and moving the
 * Family attribute of organization units. RepairLoupes deletes loupes whose parent instance can no
 * longer be found and refreshes the connectors of the others. PartitionCfcs hands every program
 * chart to CfcPartitioner.Convert, which uses one write context for all of them. The steps share
 * no state, and each disposes its descendant enumeration through a using block.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.MicroFrame;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    // Called only from ConversionV17::DoConvert
    internal static class ConvertToV17
    {
        /// <summary>
        /// One micro context is loaded for the resource and shared by every loupe found.
        /// </summary>
        public static void RepairLoupes(ICoreObject resource)
        {
            IMicroContext microContext = resource.GetWorkingContext().LoadMicroContext();
            using (var loupes = resource.GetDescendants(new[] { CoreModel.LoupeData.TypeId }))  // must not cross VariableInstances/AccessArea
            {
                foreach (ICoreObject loupe in loupes)
                {
                    RepairLoupe(loupe, microContext);
                }
            }
        }

        public static void PartitionCfcs(ICoreObject resource)
        {
            using (var programCfcs = resource.GetDescendants(new[] {CoreModel.ProgramCfcData.TypeId}))  // must not cross UserProgramWithInstances/AccessArea
            {
                var monitor = OperationMonitor.Load(Siemens.Welrator.FunctionCharts.Logic.Common.Tools.GetWorkingContext(resource));
                // Passes default(HookCallContext) instead of the Api context used by the injected
                // constructor; Convert then replaces out-of-range sheet counts with 3 x 2.
                new CfcPartitioner(default(HookCallContext)).Convert(monitor, programCfcs);
            }
        }

        /// <summary>
        /// Copies each name and value pair into ExtraAttributes, then resets the expando set to its
        /// defaults; the copy has to finish before the reset.
        /// </summary>
        public static void ConvertSharedAttributes(ICoreObject environment) // Siemens.Automation.ObjectFrame.CoreExpandoAttributes->Siemens.Welrator.FunctionCharts.CoreModel.ExtraAttributes
        {
            var coreExpandoAttributes = environment.GetGenericAttributeSet<ICoreExpandoAttributes>();
            var extraAttributes = environment.GetGenericAttributeSet<IExtraAttributes>();

            var coreEnumerator = coreExpandoAttributes.GetEnumerator();
            while (  coreEnumerator.MoveNext() )
            {
                extraAttributes.SetAttribute( coreEnumerator.Name, coreEnumerator.Value );
            }

            coreExpandoAttributes.ResetToDefaultValues();
        }

        //----------------------------------------------------------------------------------------------------------------
        public static void ConvertFamily(ICoreObject resource)
        {
            using (var orgUnits = resource.GetDescendants(new[] { OrgUnitData2.TypeId }))  // must not cross UserProgramWithInstances/AccessArea/LayoutDiagram
            {
                foreach (ICoreObject orgUnitObj in orgUnits)
                {
                    var orgUnitExtra = orgUnitObj.GetGenericAttributeSet<ICoreExpandoAttributes>();

                    // Only organization units without an expando Family are changed, and only a
                    // non-empty core Family is moved. Because the core value is then set to null,
                    // a second run finds the expando Family and does nothing.
                    if (orgUnitExtra.GetAttribute("Family") == null)
                    {
                        var orgUnitCore = orgUnitObj.GetGenericAttributeSet<IOrganizationUnitAttributes>();
                        var family = orgUnitCore.GetAttribute("Family") as string;
                        if (String.IsNullOrEmpty(family) == false)
                        {
                            orgUnitExtra.SetAttribute("Family", family);
                            orgUnitCore.SetAttribute("Family", (string)null);
                        }
                    }
                }
            }
        }

        //----------------------------------------------------------------------------------------------------------------

        const string ParentIdAttribute = "ParentElementId";
        /// <summary>
        /// The parent instance is looked up by the local id stored in the loupe's ParentElementId
        /// expando attribute, under the loupe's parent object.
        /// </summary>
        private static void RepairLoupe(ICoreObject loupe, IMicroContext microContext)
        {
            var loupeInstance = microContext.GetMicroObject(loupe);

            var parentObject = loupe.GetParent();   // may be a record!
            var coreExtraAttributes = loupe.GetGenericAttributeSet<ICoreExpandoAttributes>();
            var localId = LocalObjectId.FromAttributeValue(coreExtraAttributes.GetAttribute(ParentIdAttribute));
            var parentInstance = microContext.LookupInstance(parentObject, localId);

            if (parentInstance == null)
            {
                // Delete-by-propagation must have been missed
                Tracer.Info.LogFormat($"Deleting orphaned loupe {loupe} from {parentObject.GetParent().MapToDomainObject()}/{parentObject.MapToDomainObject()}");

                // Hard reference targets are collected before Delete, so that
                // OnHardReferenceRemoved can be called for them once the loupe is gone.
                var targets = new List<IMicroObject>();
                using (var disasssociate = loupeInstance.GetLinkedObjects(MicroModel.LoupeData.Relations.HardReferences))
                {
                    foreach (IMicroObject hardRef in disasssociate)
                    {
                        targets.Add(hardRef.GetLinkedObject(HardReferenceData.Relations.TargetExpression));
                    }
                }

                loupe.Delete();

                foreach (var target in targets)
                {
                    OrganizationUnit.OnHardReferenceRemoved(target, null);
                }
            }
            else
            {
                // This only restores Inputs in V14 and Outputs in V15
                foreach (IMicroObject assignment in loupeInstance.GetLinkedObjects(MicroModel.LoupeData.Relations.IOAssignments))
                {
                    // For a loupe whose parent still exists, UpdateConnectors(false) is called on
                    // each linked IO assignment.
                    assignment.MapToDomainObject<IOAssignment>().UpdateConnectors(false);
                }
            }
        }
    }
}
