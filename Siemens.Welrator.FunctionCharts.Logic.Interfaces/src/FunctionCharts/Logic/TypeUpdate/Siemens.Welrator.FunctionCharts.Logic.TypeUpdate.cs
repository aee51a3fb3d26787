/*
 * Describes how two versions of a block type are compared and how the result is applied.
 * ITypeUpdateService.Compare or CompareForUpdate returns an IObjectDifference wrapped in an
 * IEsResult. Each difference links up through Parent and down through Members, marks its kind in
 * DifferenceDetails, and lists attribute changes as IAttributeDifference. StartUpdateProcedure
 * yields an ITypeUpdateProcedure: its Update takes a block type and a difference, its collections
 * hold results for deleted IO assignments and for reset and changed values, and its Complete
 * returns a closing IEsResult.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.TypeUpdate
{
    /// <summary>
    /// The bits 1 to 256 combine with |; for example Added | Attributes is 9. Reordered is Moved,
    /// 64, whereas RealReorder is Position, 4, a different bit.
    /// </summary>
    [System.Flags]
    public enum DifferenceDetails
    {
        None = 0,
        Added = 1,
        Removed = 2,
        StructureChanged = 32,
        Moved = 64,
        Position = 4,
        Attributes = 8,
        Members = 16,
        // The names the callers use: other names of the values above, and the further values they need.
        New = Added,
        Reordered = Moved,
        RealReorder = Position,
        AttributesChanged = Attributes,
        Structural = StructureChanged,
        Modified = 128,
        ObjInBody = 256,
    }

    public interface IAttributeDifference
    {
        int Id { get; }
        string Name { get; }
        object OldValue { get; }
        object NewValue { get; }
        /// <summary>
        /// TargetSystemData is the only settable member, an object slot beside the read-only Id,
        /// Name and old and new values.
        /// </summary>
        object TargetSystemData { get; set; }
    }

    public interface IObjectDifference
    {
        IObjectDifference Parent { get; }
        Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.DifferenceDetails Details { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject OldObject { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject NewObject { get; }
        Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams ObjectParams { get; }
        int OldPosition { get; }
        int NewPosition { get; }
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IAttributeDifference> Attributes { get; }
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IAttributeDifference> TargetSystemAttributes { get; }
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference> Members { get; }
        System.Collections.Generic.IEnumerable<Siemens.Welrator.ES.Interfaces.IDomainObject> Instances { get; }
        /// <summary>
        /// Callers can set Reassignment, Status and TargetSystemData on a difference they hold;
        /// every other member is read-only.
        /// </summary>
        Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.ReassignmentStrategy Reassignment { get; set; }
        Siemens.Welrator.ES.ErrorHandling.IEsResult Status { get; set; }
        object TargetSystemData { get; set; }
        /// <summary>
        /// Merge takes one partner difference, while Split hands back two through out parameters
        /// named removed and added.
        /// </summary>
        void Merge(Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference partner);
        void Split(out Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference removed, out Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference added);
    }

    public interface ITypeUpdateProcedure
    {
        Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.ITypeUpdateService TypeUpdateService { get; }
        System.Collections.Generic.ICollection<Siemens.Welrator.ES.ErrorHandling.IEsResult> DeletedIOAssignments { get; }
        System.Collections.Generic.ICollection<Siemens.Welrator.ES.ErrorHandling.IEsResult> ResetValues { get; }
        System.Collections.Generic.ICollection<Siemens.Welrator.ES.ErrorHandling.IEsResult> ChangedValues { get; }
        /// <summary>
        /// PendingIOAssignments is only a count, whereas the three collections hold one IEsResult
        /// per entry.
        /// </summary>
        int PendingIOAssignments { get; }
        Siemens.Welrator.ES.ErrorHandling.IEsResult Update(Siemens.Welrator.ES.Interfaces.IDomainObject blockType, Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference difference);
        Siemens.Welrator.ES.ErrorHandling.IEsResult Complete();
    }

    public interface ITypeUpdateService
    {
        Siemens.Welrator.ES.ErrorHandling.IEsResult<Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference> Compare(Siemens.Welrator.ES.Interfaces.IDomainObject oldBlockType, Siemens.Welrator.ES.Interfaces.IDomainObject newBlockType);
        Siemens.Welrator.ES.ErrorHandling.IEsResult<Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference> CompareForUpdate(Siemens.Welrator.ES.Interfaces.IDomainObject blockType, Siemens.Welrator.FunctionCharts.Logic.Interfaces.OrganizationUnitParams orgUnitParams);
        Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.ITypeUpdateProcedure StartUpdateProcedure();
    }

    /// <summary>
    /// This is not a Flags type. Automatic is Default, 0, the value of an unset strategy, and
    /// ForceReassign is Always, 1.
    /// </summary>
    public enum ReassignmentStrategy
    {
        Default = 0,
        Always = 1,
        Never = 2,
        // The names the callers use: other names of the values above, and the further values they need.
        ForceReassign = Always,
        Automatic = Default,
    }
}
