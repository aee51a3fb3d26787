/*
 * Builds the fixed registry that ties each domain implementation class to a numeric domain type id
 * and to the id of the data it stores, either a core TypeId or a MicroTypeId. Entry holds one such
 * row, and the constructor overload chosen at each call site decides whether the row counts as
 * core-based or micro-based. GetEntries assembles the whole list, with one row per implementing
 * type. BrowsableNameAttribute is a separate lookup keyed by domain type id that gives a name
 * string for one id.
 */
using System;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Expression;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private;

/// <summary>
/// Registration of every domain implementation with its domain type id and its stored data type.
/// </summary>
internal static class DomainImplementationTable
{
    /// <summary>
    /// Describes either a core-based element (CoreTypeId) or a micro-based one (IsMicro set,
    /// MicroTypeId). The constructor overload is chosen by the type of the third argument.
    /// </summary>
    public sealed class Entry
    {
        /// <summary>
        /// The class that implements the domain element. Rows that share a DomainTypeId are told
        /// apart mainly by this type.
        /// </summary>
        public readonly Type ImplementingType;

        /// <summary>
        /// Numeric domain type id. BrowsableNameAttribute is keyed by these same numbers, so its
        /// key 13 matches the CfcPartition row.
        /// </summary>
        public readonly int DomainTypeId;

        /// <summary>
        /// Set only by the MicroTypeId constructor and left false by the TypeId one. It tells a
        /// reader which of CoreTypeId and MicroTypeId holds the real data type; the other field
        /// stays at its default value.
        /// </summary>
        public readonly bool IsMicro;

        /// <summary>
        /// Meaningful only when IsMicro is false. It can be TypeId.InvalidId, as for Cfc or Sfc.
        /// </summary>
        public readonly TypeId CoreTypeId;

        /// <summary>
        /// Meaningful only when IsMicro is true. It can be MicroTypeId.InvalidId, as for
        /// StepSequenceTransient.
        /// </summary>
        public readonly MicroTypeId MicroTypeId;

        /// <summary>
        /// Passed on as the supportsModificationTracking flag of DomainImplementation.
        /// </summary>
        public readonly bool SupportsModificationTracking;

        /// <summary>
        /// Core overload, picked when the third argument is a TypeId. For example, new
        /// Entry(typeof(Task), 2, TaskData.TypeId) lands here, so IsMicro stays false and
        /// MicroTypeId keeps its default.
        /// </summary>
        public Entry(Type implementingType, int domainTypeId, TypeId coreTypeId, bool supportsModificationTracking = true)
        {
            ImplementingType = implementingType;
            DomainTypeId = domainTypeId;
            CoreTypeId = coreTypeId;
            SupportsModificationTracking = supportsModificationTracking;
        }

        /// <summary>
        /// Micro overload, picked when the third argument is a MicroTypeId. For example, new
        /// Entry(typeof(VariableRootLoupe), 26, MicroTypeId.InvalidId) lands here, so CoreTypeId
        /// keeps its default and is not meaningful.
        /// </summary>
        public Entry(Type implementingType, int domainTypeId, MicroTypeId microTypeId, bool supportsModificationTracking = true)
        {
            ImplementingType = implementingType;
            DomainTypeId = domainTypeId;
            // This assignment is the only place IsMicro becomes true, so the flag always matches
            // the overload that was used.
            IsMicro = true;
            MicroTypeId = microTypeId;
            // Defaults to true; only the watch and trend rows in GetEntries pass false.
            SupportsModificationTracking = supportsModificationTracking;
        }
    }

    /// <summary>
    /// Keyed by domain type id. 13 is the id registered for CfcPartition below.
    /// </summary>
    public static readonly DictionaryList<int, string> BrowsableNameAttribute = new DictionaryList<int, string>
    {
        { 13, "FunctionCharts.PartitionName" }
    };

    /// <summary>
    /// Returns a new array with new Entry objects on every call, so a caller that changes or
    /// reorders its array does not affect later calls. The order of the result is the order listed
    /// here. StepSequence and StepSequenceTransient share id 52: the first uses the core
    /// StepSequenceData type, the second the micro overload with an invalid id.
    /// </summary>
    public static Entry[] GetEntries()
    {
        // A domain type id is not unique here. For example, 24 has Cfc, Empty and Loupe variants,
        // and 31 and 32 have core-based and micro-based variants, so entries differ by
        // implementing type and data type. InvalidId entries have no stored data type of their
        // own. The watch and trend entries opt out of modification tracking.
        return new Entry[]
        {
            new Entry(typeof(Cfc), 10, TypeId.InvalidId),
            new Entry(typeof(Declarations), 4, TypeId.InvalidId),
            new Entry(typeof(IOVarDeclaration), 22, TypeId.InvalidId),
            new Entry(typeof(VarDeclarationCfc), 24, TypeId.InvalidId),
            new Entry(typeof(VarDeclarationEmpty), 24, TypeId.InvalidId),
            new Entry(typeof(ExternalVarDeclarationCfc), 20, TypeId.InvalidId),
            new Entry(typeof(ExternalVarDeclarationEmpty), 20, TypeId.InvalidId),
            new Entry(typeof(VariableRootCfc), 26, TypeId.InvalidId),
            new Entry(typeof(Sfc), 11, TypeId.InvalidId),
            new Entry(typeof(VarDeclarationLoupe), 24, TypeId.InvalidId),
            new Entry(typeof(ExternalVarDeclarationLoupe), 20, TypeId.InvalidId),
            new Entry(typeof(LoupeChart), 49, TypeId.InvalidId),
            new Entry(typeof(StepSequenceTransient), 52, MicroTypeId.InvalidId),
            new Entry(typeof(VariableRootLoupe), 26, MicroTypeId.InvalidId),
            new Entry(typeof(Environment), 14, CoreModel.EnvironmentData.TypeId),
            new Entry(typeof(Resource), 1, ResourceData2.TypeId),
            new Entry(typeof(Task), 2, TaskData.TypeId),
            new Entry(typeof(ProgramCfc), 6, CoreModel.ProgramCfcData.TypeId),
            new Entry(typeof(ProgramSfc), 6, CoreModel.ProgramSfcData.TypeId),
            new Entry(typeof(FunctionBlock), 7, FunctionBlockData2.TypeId),
            new Entry(typeof(Function), 8, FunctionData2.TypeId),
            new Entry(typeof(ExternalVariable), 21, ExternalVariableData2.TypeId),
            new Entry(typeof(SymbolicReference), 46, SymbolicReferenceData.TypeId),
            new Entry(typeof(FbInvocationCfc), 38, FbInvocationData.TypeId),
            new Entry(typeof(FcInvocationCfc), 39, FcInvocationData.TypeId),
            new Entry(typeof(ProgramInclusion), 40, ProgramInclusionData.TypeId),
            new Entry(typeof(IOVariable), 23, MicroModel.IOVariableData.TypeId),
            new Entry(typeof(VariableMember), 27, ParameterData.TypeId),
            new Entry(typeof(InputAssignmentCoreBased), 31, CoreInputAssignmentData.TypeId),
            new Entry(typeof(OutputAssignmentCoreBased), 32, CoreOutputAssignmentData.TypeId),
            new Entry(typeof(InputAssignmentMicroBased), 31, MicroModel.InputAssignmentData.TypeId),
            new Entry(typeof(OutputAssignmentMicroBased), 32, MicroModel.OutputAssignmentData.TypeId),
            new Entry(typeof(TextBlock), 35, MicroModel.TextBlockData.TypeId),
            new Entry(typeof(CfcPartition), 13, CfcPartitionData.TypeId),
            new Entry(typeof(Sequencer), 50, MicroModel.SequencerData.TypeId),
            new Entry(typeof(StepSequence), 52, StepSequenceData.TypeId),
            new Entry(typeof(TransitionSequence), 53, TransitionSequenceData.TypeId),
            new Entry(typeof(Step), 57, StepData.TypeId),
            new Entry(typeof(Transition), 58, TransitionData.TypeId),
            new Entry(typeof(ParallelBranch), 59, ParallelBranchData.TypeId),
            new Entry(typeof(AlternativeBranch), 60, AlternativeBranchData.TypeId),
            new Entry(typeof(Loop), 61, LoopData.TypeId),
            new Entry(typeof(JumpBranch), 62, JumpBranchData.TypeId),
            new Entry(typeof(Jump), 63, JumpData.TypeId),
            new Entry(typeof(Loupe), 48, Siemens.Welrator.FunctionCharts.CoreModel.LoupeData.TypeId),
            new Entry(typeof(FcInvocationLoupe), 39, FcCallData.TypeId),
            new Entry(typeof(HardReference), 47, HardReferenceData.TypeId),
            new Entry(typeof(WatchTable), 71, WatchTableData.TypeId, supportsModificationTracking: false),
            new Entry(typeof(WatchTableEntry), 72, WatchEntryData.TypeId, supportsModificationTracking: false),
            new Entry(typeof(TrendView), 73, TrendViewData.TypeId, supportsModificationTracking: false),
            new Entry(typeof(Axis), 74, AxisData.TypeId, supportsModificationTracking: false),
            new Entry(typeof(Curve), 75, CurveData.TypeId, supportsModificationTracking: false)
        };
    }
}
