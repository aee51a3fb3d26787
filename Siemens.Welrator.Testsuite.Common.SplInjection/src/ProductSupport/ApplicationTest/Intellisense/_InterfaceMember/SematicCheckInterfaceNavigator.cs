/*
 * Resolves a dotted, optionally indexed member path such as a data block or structured tag name
 * followed by member names against that object's block interface, and reports the member reached
 * together with the accessible members at that level. The constructor keeps only the first object
 * of the browsable collection, which later serves as either the data block or the structured tag.
 * Navigate walks every part except the last. The first part never resolves as a member, so it
 * triggers building the root container. Each later part descends one level through Container
 * instances, and the last part is looked up in the final container. The fully qualified name is a
 * static StringBuilder that Navigate resets and the static Lookup appends to, so it is shared by
 * all instances and reflects the most recent Navigate call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.Diagnostics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.Lang.Model;
using Siemens.Welrator.Lang.Model.Blocks;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.PlcLanguages.Public.BlockInterface;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

using Idents = Siemens.Welrator.Lang.Model.Idents;
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense._InterfaceMember
{
    /// <summary>Navigates through the block interface path according to the dot notation.</summary>
    public class SematicCheckInterfaceNavigator : IInterfaceNavigator
    {
        #region Members

        /// <summary>
        /// First element of the collection passed to the constructor; it is read as a data block or
        /// as a tag when the root container is built.
        /// </summary>
        private readonly ICoreObject m_FirstLevelObject;

        /// <summary>Type of the object that contains the interface.</summary>
        private readonly ObjectType m_ObjectType;

        /// <summary>Fully-qualified name of the interface-member.</summary>
        private static StringBuilder m_FullyQualifiedName;

        #endregion

        #region Inner Class

        /// <summary>Container for interface members</summary>
        private class Container
        {
            /// <summary>Path to the container, e.g. looks like <c>"Static 1".MyStruct.MyArr</c></summary>
            public string Path { get; }

            /// <summary>List of indices, one per part of the Path</summary>
            public string[][] Indices { get; }

            /// <summary>Accessible member list of the container</summary>           
            public IEnumerable<IMember> Children { get; }

            /// <summary>Td Family of current Headerdata for which auto completion is needed.</summary>
            public string HeaderFamily { get; }

            /// <summary>Initializes a new instance of the <see cref="Container"/> class.</summary>
            public Container(string path, string[][] indices, IEnumerable<IMember> children, string family)
            {
                Path = path;
                Indices = indices;
                // Where is deferred, so IsMemberAccessible runs when Children is enumerated, after
                // HeaderFamily below has been assigned, and it runs again on every enumeration.
                Children = children.Where(IsMemberAccessible);
                HeaderFamily = family;
            }

            /// <summary>
            /// Hides null and non-user-visible members, keeps public ones, and keeps
            /// inside-external members only under the header-family rules below. Every other
            /// accessibility is hidden.
            /// </summary>
            private bool IsMemberAccessible(IMember member)
            {
                if (member == null)
                {
                    return false;
                }

                if (member.IsUserVisible == false)
                {
                    return false;
                }

                switch (member.Accessibility)
                {
                    case Accessibility.Public:
                        return true;
                    case Accessibility.InsideExternal:
                        // A null family accepts every inside-external member; the containers built
                        // in this class pass string.Empty, so they go on to the header-family
                        // check.
                        if (HeaderFamily == null)
                        {
                            return true;
                        }

                        switch (member.InsideExternal)
                        {
                            case TypeDataKind.Struct:
                            case TypeDataKind.Udt:
                            case TypeDataKind.BlockFb:
                            {
                                // Any missing link in the chain from member to enclosing type to
                                // its header data hides the member.
                                if (member.InsideExternalMember == null)
                                {
                                    return false;
                                }

                                var coreAttrSet = member.InsideExternalMember.TypeData.GetExternalType();
                                if (coreAttrSet == null)
                                {
                                    return false;
                                }

                                var headerDataSet = coreAttrSet.GetAttributeSet<IPlcHeaderData>();
                                if (headerDataSet == null)
                                {
                                    return false;
                                }

                                // String equality here is ordinal and case-sensitive.
                                return headerDataSet.HeaderFamily == HeaderFamily;
                            }

                            default:
                            {
                                return false;
                            }
                        }

                    default:
                        return false;
                }
            }
        }

        #endregion Inner Class

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SematicCheckInterfaceNavigator"/> class.</summary>
        public SematicCheckInterfaceNavigator(IBrowsableCollection collection, ObjectType objectType)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            m_ObjectType = objectType;
            // Only this first object is kept; the collection is disposed right after, so it must
            // not be used by the caller afterwards.
            m_FirstLevelObject = (ICoreObject)collection[0];
            collection.Dispose();
        }

        #endregion Constructor

        #region IInterfaceNavigator

        /// <summary> The children of the member on which the navigation finished. </summary>
        public IEnumerable<ITiaObject> Children { get; private set; }

        /// <summary> The Memeber Name</summary>
        public string MemberName
        {
            // Reads the static builder, so it returns whatever the most recent Navigate on any
            // instance produced; before any Navigate the builder is null and this throws.
            get
            {
                return m_FullyQualifiedName.ToString();
            }
        }

        /// <summary> The member on which the navigation finished. </summary>
        public ITiaObject Member { get; private set; }

        /// <summary>Navigate through the tag-path given by splitting the expression string. </summary>
        public NavigatorScope Navigate(PartList Parts, out ErrorCodes errorCode)
        {
            if (Parts == null)
            {
                throw new ArgumentNullException(nameof(Parts));
            }

            errorCode = ErrorCodes.NoError;
            // Reset per call; Lookup appends ".name" for every resolved part, e.g. a data block
            // named DB1 with parts DB1, Static1, Field gives "DB1.Static1.Field".
            m_FullyQualifiedName = new StringBuilder();
            var navigatorScope = NavigatorScope.Invalid;
            Container                 container = null;
            ITiaObject               currentPart = null;
            // The last part is excluded here because it is resolved separately after the loop, so
            // with only one part the loop never runs and the result stays Invalid.
            for (var i = 0; i < Parts.Count - 1; i++)
            {
                // At i = 0 the container is still null, so this call always returns null with
                // InvalidInterfaceExpression, which sends control to root initialisation below.
                currentPart = Navigate(Parts, i, ref container, out errorCode);
                if (currentPart != null)
                {
                    continue;
                }

                // A part after the first that fails to resolve ends navigation; errorCode keeps
                // the reason Lookup gave.
                if (i > 0)
                {
                    return NavigatorScope.Invalid;
                }

                // If neither a data block nor a structured tag is found this yields null, and the
                // next iteration then fails and returns Invalid.
                container = InitializeExternalContainer(out navigatorScope);
            }

            if (navigatorScope != NavigatorScope.Invalid)
            {
                // Overwrites any error code left by the loop, so the result reflects only the last
                // part.
                var member = Lookup(container.Children, Parts.Last, out errorCode);
                Member = null;
                if (member != null)
                {
                    IndexHelper.AppendIndices(container.Indices, GetIndices(Parts.Last));
                    Member = new SplBlockMember(member);
                }

                // Offered even when the last part matched nothing, so a partial name still gets
                // the full list of accessible members at that level; the projection is deferred.
                Children = container.Children.Select(m => new SplBlockMember(m));
            }

            return navigatorScope;
        }
        #endregion IInterfaceNavigator

        #region Methods

        /// <summary>Navigate through the container structures from left to right for the given part.
        /// For each part, the returned container is a new one including the next level of children.</summary>
        private ITiaObject Navigate(
            PartList parts,
            int      index,
            ref Container   container,
            out ErrorCodes  errorCode)
        {
            // Replaces the caller's container with one for the found member's children, so
            // successive calls descend one level each.
            errorCode = ErrorCodes.NoError;
            if (container == null)
            {
                errorCode = ErrorCodes.InvalidInterfaceExpression;
                return null;
            }

            var currentPart = parts[index];
            var foundMember = Lookup(container.Children, currentPart, out errorCode);
            if (foundMember == null)
            {
                return null;
            }

            var indices = IndexHelper.AppendIndices(container.Indices, GetIndices(currentPart));
            ITiaObject splBlockMember = new SplBlockMember(foundMember);
            // Holds only this member's name plus a dot, not the parent path.
            var path = splBlockMember.Name + '.';
            IEnumerable<IMember> children = Enumerable.Empty<IMember>();

            children = GetChildren(foundMember);
            container = new Container(path, indices, children, container.HeaderFamily);

            return splBlockMember;
        }

        private static IEnumerable<Siemens.Welrator.PlcLanguages.Public.BlockInterface.IMember> GetChildren(Siemens.Welrator.PlcLanguages.Public.BlockInterface.IMember member)
        {
            // Members without children yield an empty sequence, so leaf members give an empty
            // container rather than a null one.
            if (member.Children == null)
            {
                return Enumerable.Empty<Siemens.Welrator.PlcLanguages.Public.BlockInterface.IMember>();
            }

            return member.Children;
        }

        private static string[] GetIndices(Part part)
        {
            // Null means the part has no array access.
            return !part.IsArrayAccess ? null : part.ArrayAccess.ToArray();
        }

        /// <summary>Gets root container relating the member of given part.</summary>
        protected static IEnumerable<IMember> GetRootContainer(ICoreObject coreObject)
        {
            var memberDataView = coreObject.GetService<IMemberDataView>();
            // Returns the view service itself as the member sequence after switching the InOut,
            // Static and Temp elements.
            memberDataView.SwitchViewElements(ViewElements.InOut | ViewElements.Static | ViewElements.Temp, false);
            return memberDataView;
        }

        /// <summary>Gets selectedMember from given container list.</summary>
        private static IMember GetSelectedMember(IEnumerable<IMember> container, string name)
        {
            // Takes the first name match ignoring case under the current culture, so of two
            // members differing only by case the earlier one wins.
            IMember selectedMember = null;
            foreach (var member in container)
            {
                if (member.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    selectedMember = member;
                    break;
                }
            }

            return selectedMember;
        }

        private static IMember Lookup(IEnumerable<IMember> container,
                                            Part                part,
                                            out ErrorCodes      errorCode)
        {
            // Returns the resolved member and appends it to the fully qualified name, or returns
            // null with an error code.
            errorCode = ErrorCodes.NoError;
            if (container == null)
            {
                errorCode = ErrorCodes.InvalidInterfaceExpression;
                return null;
            }

            var identifier = part.Identifier;
            if (string.IsNullOrEmpty(identifier))
            {
                errorCode = ErrorCodes.InvalidInterfaceExpression;
                return null;
            }

            var selectedMember = GetSelectedMember(container, identifier);

            if (selectedMember != null)
            {
                errorCode = ErrorCodes.NoError;
                // Non-elementary members of the Input section are rejected with
                // PassVariableIsNotValid before any array handling.
                if (IsNonElementary_DataType(selectedMember) && (selectedMember.Section == Idents.Section.INPUT))
                {
                    errorCode = ErrorCodes.PassVariableIsNotValid;
                    return null;
                }

                // For indexed access this swaps the array member for the selected element, so the
                // element's name is what gets appended.
                selectedMember = ArrayHandling(selectedMember, part, ref errorCode);
                if (selectedMember == null)
                {
                    return null;
                }

                // The null-conditional guards the case where the builder has not yet been created
                // by Navigate.
                m_FullyQualifiedName?.Append(".");
                m_FullyQualifiedName?.Append(selectedMember.Name);
                return selectedMember;
            }

            errorCode = ErrorCodes.InvalidInterfaceExpression;
            return null;
        }

        /// <summary>
        /// True when neither the member is an array nor the part is indexed, the only case that
        /// needs no index handling.
        /// </summary>
        private static bool IsMemberNonArrayType(IMember selectedMember, Part part)
        {
            // handling Non-array Type
            return !selectedMember.TypeData.IsArray && !part.IsArrayAccess;
        }

        private static IMember ArrayHandling(IMember selectedMember,
                                                   Part    part,
                                                   ref     ErrorCodes errorCode)
        {
            if (IsMemberNonArrayType(selectedMember, part) == true)
            {
                return selectedMember;
            }

            // Any mix of array type and indexing on an Input member is rejected.
            if (selectedMember.Section == Idents.Section.INPUT)
            {
                errorCode = ErrorCodes.PassVariableIsNotValid;
                return null;
            }

            // Check the number of Array index and Array index is not an error.
            if (part.ArrayAccess == null)
            {
                // An array member referenced without indices ends here when ArrayAccess is null.
                errorCode = ErrorCodes.ComponentNotSearchable;
                return null;
            }

            var arrayindices = part.ArrayAccess;
            var arrayIndexlist = new int[arrayindices.Count];

            for (var arrayIndex = 0; arrayIndex < arrayindices.Count; arrayIndex++)
            {
                // Underscores are removed first, so "1_000" parses as 1000; a null or non-numeric
                // index gives InvalidArrayIndex.
                if (int.TryParse(arrayindices[arrayIndex]?.Replace("_", ""), out var index) == false)
                {
                    errorCode = ErrorCodes.InvalidArrayIndex;
                    return null;
                }

                arrayIndexlist[arrayIndex] = index;
            }

            // When the member has no dimensions this is null and the check below reports
            // InvalidInterfaceExpression, which covers indexing a non-array member.
            var arrayDimensionsInDb = selectedMember.TypeData?.ArrayDimensions;

            // Check if variable is available or not
            if (CheckIfVariableIsAvailable(ref errorCode, arrayDimensionsInDb, arrayIndexlist))
            {
                return null;
            }

            selectedMember = GetSelectedMember(selectedMember, ref errorCode, arrayIndexlist, arrayDimensionsInDb);

            return selectedMember;
        }

        private static IMember GetSelectedMember(IMember selectedMember, ref ErrorCodes errorCode, int[] arrayIndexList, IDimension[] arrayDimensionInDb)
        {
            // Returns null without setting errorCode.
            if (arrayIndexList == null || arrayDimensionInDb == null)
            {
                return null;
            }

            // Array Range Validation
            var offset = 0;
            for (var i = 0; i < arrayIndexList.Length; i++)
            {
                // Each index is checked against the bounds of its own dimension.
                if (arrayIndexList[i] < arrayDimensionInDb[i].LowerBound || arrayIndexList[i] > arrayDimensionInDb[i].UpperBound)
                {
                    errorCode = ErrorCodes.IndexOutOfRange;
                    return null;
                }

                // Row-major flattening: bounds [0..2, 1..4] with indices [1, 3] give offset 0*3+1
                // = 1, then 1*4+(3-1) = 6.
                offset = offset * (arrayDimensionInDb[i].UpperBound - arrayDimensionInDb[i].LowerBound + 1) + (arrayIndexList[i] - arrayDimensionInDb[i].LowerBound);
            }

            // Children are counted from the lower bound, row by row: with bounds 1..10, index 3
            // selects child 3 - 1 = 2.
            selectedMember = selectedMember.Children?[offset];

            return selectedMember;
        }

        /// <summary>
        /// Returns true and sets InvalidInterfaceExpression when there are no dimensions or the
        /// index count differs from the dimension count, e.g. two indices on a one-dimensional
        /// array.
        /// </summary>
        private static bool CheckIfVariableIsAvailable(ref ErrorCodes errorCode, IDimension[] arrayDimensionInDb, int[] arrayIndexList)
        {
            if (arrayDimensionInDb == null || arrayDimensionInDb.Length != arrayIndexList.Length)
            {
                errorCode = ErrorCodes.InvalidInterfaceExpression;
                return true;
            }

            return false;
        }

        private static bool IsNonElementary_DataType(IMember member)
        {
            // Compares operand-type names case-insensitively with the listed type classes; any
            // array also counts as non-elementary.
            if (member.TypeData.OperandType.ToString().ToLower().Equals(TypeClass.BasicStruct.ToString().ToLower()) ||
                member.TypeData.IsArray ||
                member.TypeData.OperandType.ToString().ToLower().Equals(TypeClass.ELEMENTARY_STRING.ToString().ToLower()) ||
                member.TypeData.OperandType.ToString().ToLower().Equals(TypeClass.ELEMENTARY_WSTRING.ToString().ToLower()) ||
                member.TypeData.OperandType.ToString().ToLower().Equals(TypeClass.ELEMENTARY_OTHER.ToString().ToLower()) ||
                member.TypeData.OperandType.ToString().ToLower().Equals(TypeClass.USER_DEFINED.ToString().ToLower()) ||
                member.TypeData.OperandType.ToString().ToLower().Equals(TypeClass.PLC_BLOCK_TYPE.ToString().ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary> Create initial root container for either datablocks or structured tags.
        /// The resulting container depends on the object type.
        /// Returns null, if the passed data is not supported.</summary>
        private Container InitializeExternalContainer(out NavigatorScope navigatorScope)
        {
            // Starts as Invalid so a null return always comes with an invalid scope.
            navigatorScope = NavigatorScope.Invalid;

            // The data block is tried only for data block object types; if it is not found, the
            // structured tag path below is still tried.
            if (m_ObjectType == ObjectType.Datablock)
            {
                var datablock = GetDatablock();
                if (datablock != null)
                {
                    m_FullyQualifiedName.Append(datablock.Name);
                    var path      = '\"' + datablock.Name + "\".";
                    navigatorScope = NavigatorScope.DataBlock;
                    // string.Empty family means inside-external members are kept only when their
                    // enclosing type's header family is empty.
                    return new Container(path, IndexHelper.EmptyIndices, GetRootContainer(datablock.CoreObject), string.Empty);
                }
            }

            // A tag yields a container only when its data type resolves to a user data type;
            // otherwise null is returned.
            var tag = GetStructuredTag();
            if (tag != null)
            {
                var udt = GetStructuredTagUserType(tag);
                if (udt != null)
                {
                    var path = '\"' + tag.Name + "\".";
                    m_FullyQualifiedName.Append(tag.Name);
                    navigatorScope = NavigatorScope.StructuredTag;
                    return new Container(path, IndexHelper.EmptyIndices, GetRootContainer(udt.CoreObject), string.Empty);
                }
            }

            return null;
        }

        /// <summary>Gets datablock from IBLNavigation</summary>
        private IDataBlock GetDatablock()
        {
            return (IDataBlock) m_FirstLevelObject.GetIECPLObject();
        }

        /// <summary>Gets structured tag from IBLNavigation</summary>
        private IBLTag GetStructuredTag()
        {
            return m_FirstLevelObject.GetService<IBLTag>();
        }

        /// <summary>Gets structured tag user type from IBLTag</summary>
        private static IUserDataType GetStructuredTagUserType(IBLTag tag)
        {
            // A tag without a data type or core object yields null here.
            var coreObj = tag.DataType?.CoreObject;
            if (coreObj != null)
            {
                return (IUserDataType) coreObj.GetIECPLObject();
            }

            return null;
        }

        #endregion Methods
    }
}
