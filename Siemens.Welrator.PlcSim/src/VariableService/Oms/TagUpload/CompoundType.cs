/*
 * Pairs a type reference id with a member list that starts empty and is filled in place.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload {
    [DebuggerDisplay("{TypeRefId} - {Members.Count} members")]
    public class CompoundType {
        public uint TypeRefId;
        public readonly List<TypeMember> Members = new List<TypeMember>();
    }
}
