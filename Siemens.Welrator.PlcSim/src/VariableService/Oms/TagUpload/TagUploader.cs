/*
 * Reads the controller's tag areas and configured compound types from an OMS client session.
 * Upload gathers the data blocks, leaving out those also returned by the motion control filter,
 * plus the first root object for each IqmtcRids entry. It drops areas that have no root and turns
 * each remaining one into an OmsTagArea holding the root type id read from the object. It also
 * replaces the shared ConfiguredTypes registry with types built from the children of a fixed
 * explored object, keeping only HMI-accessible members of known types. Failed OMS reads throw
 * OmsException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using TypeInfo = Siemens.Automation.OMSPlus.Managed.TypeInfo;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload
{
    public class TagUploader
    {
        /// <summary>
        /// These fixed class RIDs map to non-data-block areas. Each entry carries block number -1
        /// and an empty name, whereas data block areas take both values from the block.
        /// </summary>
        private static readonly Dictionary<uint, ControllerArea> IqmtcRids = new Dictionary<uint, ControllerArea>
        {
            { 0x0a23, new ControllerArea(Area.Input, -1, "") },
            { 0x0a3d, new ControllerArea(Area.Output, -1, "") },
            { 0x0a2a, new ControllerArea(Area.Memory, -1, "") },
            { 0x0a43, new ControllerArea(Area.Timer, -1, "") },
            { 0x0a41, new ControllerArea(Area.Counter, -1, "") },
        };

        /// <summary>
        /// The filters are built once from IqmtcRids and keyed by filter, so Upload can map each
        /// filter back to its area.
        /// </summary>
        private static readonly Dictionary<Filter, ControllerArea> IqmtcFilters = IqmtcRids.ToDictionary(
            r => CreateTypeFilter(new Rid(r.Key)),
            r => r.Value);

        private static readonly Filter DbFilter = CreateTypeFilter(new Rid(0x0a0e));
        private static readonly Filter MotionControlDbFilter = CreateTypeFilter(new Rid(0x11f8));

        private DisposableEnumerable<Siemens.Automation.OMSPlus.Managed.Object> UploadFromProgramFolder(
            ObjectUploader uploader,
            params Filter[] filters)
        {
            // Every upload here starts below the same fixed object 3u and keeps only objects that
            // match the given filters.
            return uploader.Upload(3u, filters);
        }


        public List<OmsTagArea> Upload(ClientSession session)
        {
            var uploader = new ObjectUploader(session);

            // Each data block is keyed by an area built from its block number and name.
            // ToDictionary throws if two blocks produce equal keys.
            var tagAreas = GetDataBlocks(uploader)
                .ToDictionary(GetDbControllerArea, block => block);

            // FirstOrDefault keeps only the first matching object for each area and yields null
            // when none exists. Such areas are removed by the Where below.
            var tagRoots =
                IqmtcFilters
                    .ToDictionary(kvp => kvp.Value, kvp =>
                        UploadFromProgramFolder(uploader, kvp.Key).FirstOrDefault());

            var allAreas = tagAreas.Concat(tagRoots)
                .Where(kvp => kvp.Value != null);

            // The shared ConfiguredTypes registry is overwritten on every upload rather than
            // merged. A duplicate TypeRefId makes ToDictionary throw ArgumentException.
            var configuredTypes = GetConfiguredTypeObjects(session);
            Ioc.Resolve<ConfiguredTypes>().Types =
                GetCompoundTypes(configuredTypes)
                    .ToDictionary(t => t.TypeRefId, t => t);

            // IsDb selects the attribute that GetRootType reads, because data block roots and
            // IqmtcRids roots store the root type under different attribute ids.
            var areas = allAreas
                .Select(kvp => new OmsTagArea(GetRootType(kvp.Value, kvp.Key.IsDb()), kvp.Key))
                .ToList();

            return areas;
        }

        private List<CompoundType> GetCompoundTypes(List<Siemens.Automation.OMSPlus.Managed.Object> configTypeObjects)
        {
            var configuredTypes = new List<CompoundType>();

            foreach (var configTypeObject in configTypeObjects)
            {
                // Every configured type object becomes one CompoundType keyed by its RID, even
                // when no member passes the filters below. In that case its member list stays
                // empty.
                var typeInfo = new CompoundType { TypeRefId = configTypeObject.RID.RID };
                using (var type = new TypeInfo())
                {
                    type.SetObject(configTypeObject);
                    foreach (IMember member in type.GetMembers<IMember>())
                    {
                        if (member.HmiAccessible)
                        {
                            // Only members that are HMI accessible are cast here, and the cast
                            // throws InvalidCastException for any member that is not an IDataType.
                            // Members whose Sdt is missing from TagTypes.BySdt are skipped.
                            var dataType = (IDataType)member;
                            if (TagTypes.BySdt.ContainsKey(dataType.Sdt))
                            {
                                TypeMember newMember = null;

                                // The kind checks run one after another without else, so the last
                                // matching kind sets newMember. A member that matches none of them
                                // stays null and is dropped.
                                var scalar = member as IScalar;
                                if (scalar != null)
                                {
                                    newMember = new ScalarMember();
                                }

                                var scalarArr = member as IArrayOfScalar;
                                if (scalarArr != null)
                                {
                                    newMember = new ScalarArrayMember
                                    {
                                        Dimensions = scalarArr.Dimensions,
                                    };
                                }

                                var str = member as IString;
                                if (str != null)
                                {
                                    newMember = new StringMember
                                    {
                                        StringLength = str.StringLength,
                                    };
                                }

                                var strArr = member as IArrayOfString;
                                if (strArr != null)
                                {
                                    newMember = new StringArrayMember
                                    {
                                        StringLength = strArr.StringLength,
                                        Dimensions = strArr.Dimensions,
                                    };
                                }

                                var structRef = member as IStructureRef;
                                if (structRef != null)
                                {
                                    // Structure members are resolved from the container rather
                                    // than created with new, and they record the nested type's RID
                                    // cast to uint.
                                    var structRefMember = Ioc.Resolve<StructureRefMember>();
                                    structRefMember.StructReferenceId = (uint)structRef.RidOfNestedTypeInfo;
                                    newMember = structRefMember;
                                }

                                var structArr = member as IArrayOfStructure;
                                if (structArr != null)
                                {
                                    var structRefVariable = Ioc.Resolve<StructureRefArrayMember>();
                                    structRefVariable.StructReferenceId = (uint)structArr.RidOfNestedTypeInfo;
                                    structRefVariable.Dimensions = structArr.Dimensions;
                                    newMember = structRefVariable;
                                }

                                if (newMember != null)
                                {
                                    // SetOmsMember receives the OMS member for every kind, after
                                    // the kind-specific fields have been set.
                                    newMember.SetOmsMember(member);
                                    typeInfo.Members.Add(newMember);
                                }
                            }
                        }
                    }

                    configuredTypes.Add(typeInfo);
                }
            }

            return configuredTypes;
        }

        private List<Siemens.Automation.OMSPlus.Managed.Object> GetDataBlocks(ObjectUploader uploader)
        {
            DisposableEnumerable<Siemens.Automation.OMSPlus.Managed.Object> dbs =
                UploadFromProgramFolder(uploader, DbFilter);

            DisposableEnumerable<Siemens.Automation.OMSPlus.Managed.Object> motionControlDbs =
                UploadFromProgramFolder(uploader, MotionControlDbFilter);

            // Motion control DBs are matched against the plain DB list by RID, and any DB found in
            // both uploads is left out. For example, if the DB upload returns A, B and C and the
            // motion upload returns B, the result holds A and C.
            var motionDbRids = new HashSet<Rid>(motionControlDbs.Select(mcDb => mcDb.RID).ToList());

            Func<Siemens.Automation.OMSPlus.Managed.Object, bool> isNotMotionDb = db => !motionDbRids.Contains(db.RID);

            return dbs.Where(isNotMotionDb).ToList();
        }

        private static List<Siemens.Automation.OMSPlus.Managed.Object> GetConfiguredTypeObjects(
            ClientSession session)
        {
            using (var rootObject = new Siemens.Automation.OMSPlus.Managed.Object())
            {
                Rid rid = new Rid(0x219);
                int index = -1;
                // Explore loads the fixed object 0x219 into rootObject, and its direct children
                // are the objects collected below.
                OmsErrorChecker.Check(session.Explore(rid, true, rootObject, ref index));

                using (var iter = new Iterator())
                {
                    OmsErrorChecker.Check(iter.InitForEachChildIterator(rootObject));
                    var objs = new List<Siemens.Automation.OMSPlus.Managed.Object>();
                    // Iteration ends when CurrentObject is null, so a root without children gives
                    // an empty list.
                    while (iter.CurrentObject != null)
                    {
                        objs.Add(iter.CurrentObject);
                        iter.Next();
                    }

                    return objs;
                }
            }
        }

        private static ControllerArea GetDbControllerArea(Siemens.Automation.OMSPlus.Managed.Object block)
        {
            // The block number is read from attribute 0x9d9 as a 16-bit value and, together with
            // the block name, forms the data block area.
            ushort blockNumber = GetBlockNumber(block);
            return new ControllerArea(Area.DataBlock, blockNumber, block.Name);
        }

        private static uint GetRootType(Siemens.Automation.OMSPlus.Managed.Object tagRoot, bool isDb)
        {
            uint attrId = isDb ? 0x09f6u : 0x0e98u;
            Aid aid = new Aid(attrId);
            // Only element 1 of the attribute's value is read and converted into a Rid, and that
            // Rid's number is returned.
            const uint valueIndex = 1;

            Rid result = default(Rid);
            using (Value value = new Value())
            {
                OmsErrorChecker.Check(tagRoot.GetVariableSubrange(new[] { aid.AID, valueIndex }, value));
                value.GetValue(ref result);
            }

            return result.RID;
        }

        private static ushort GetBlockNumber(Siemens.Automation.OMSPlus.Managed.Object block)
        {
            Aid aid = new Aid(0x9d9);
            return GetAttributeUint16(block, aid);
        }

        private static ushort GetAttributeUint16(Siemens.Automation.OMSPlus.Managed.Object obj, Aid attributeId)
        {
            using (var value = new Value())
            {
                // Both the attribute read and its conversion to ushort are checked, and either
                // failure throws OmsException carrying the OMS error.
                Error error = obj.GetVariable(attributeId, value);
                if (error.Failed)
                {
                    throw new OmsException(error);
                }

                ushort val = 0;
                error = value.GetValue(ref val);
                if (error.Failed)
                {
                    throw new OmsException(error);
                }

                return val;
            }
        }

        private static Filter CreateTypeFilter(Rid classTypeRid)
        {
            // The filter compares for equality against the given class type RID, and its attribute
            // id is left at the default Aid.
            var filter = new Filter
            {
                AID = new Aid(),
                Operation = FilterOperation.Equal,
            };
            filter.OperationValue.SetValue(classTypeRid);
            return filter;
        }
    }
}
