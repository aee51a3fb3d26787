/*
 * Builds a lazily expanded tree of tag instances over a member type model. Each node wraps a
 * TypeMember plus optional array subscripts and a string character index. Its children are created
 * on first access: array members become one node per element, and string members become one node
 * per character position. Offsets and the data block area are computed on demand from the parent
 * chain, cached per node, and combined into an Address with the enclosing area root. Lookups by
 * name path, by offset and width, and by leaf order all navigate the same cached Children and
 * Leaves lists, while equality and hashing are structural and recurse through the parents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;

/// <summary>
///     Instance of a tag that appears in an area, including fields tags contained by structs inlined into the area.
/// </summary>
[DebuggerDisplay("{GetFullName()}")]
public class TagInstance
{
    /// <summary>
    /// Flattened leaves below this node, filled on the first GetLeaves call; an empty walk is not
    /// remembered, so a node without leaves is walked again on each call.
    /// </summary>
    private readonly List<TagInstance> Leaves = new List<TagInstance>();
    private readonly TypeMember MemberField;
    /// <summary>
    /// Character position inside a string member, starting at 1; -1 marks a node that is not a
    /// string character.
    /// </summary>
    private readonly int StringIndex;
    /// <summary>
    /// Element indices for an array member; null when the node is not an array element, which also
    /// leaves Name without subscript brackets.
    /// </summary>
    private readonly List<int> Subscripts;
    private List<TagInstance> _Children;

    /// <summary>
    /// Lazily filled caches: Offset needs DataBlockArea, and both are derived from the ancestor
    /// chain, so each is computed at most once per node.
    /// </summary>
    private DataBlockArea? _DbArea;
    private uint? _Offset;
    private List<TagInstance> _ChildrenSortedByOffset;

    /// <summary>
    ///     Instance of a tag that appears in an area, including fields tags contained by structs inlined into the area.
    /// </summary>
    /// <param name="memberField">the reference tag</param>
    /// <param name="parent">the reference tag's container or null if DB or area level member</param>
    /// <param name="subscripts">


    ///     For each of the reference tag's array dimensions, the index of the element that this tagInstance represents.
    ///     Example: member temp in a instance of struct DemoData[3,2,5] has Subscript {1,1,2}
    /// </param>
    public TagInstance(TypeMember memberField, TagInstance parent, List<int> subscripts = null, int stringIndex = -1)
    {
        MemberField = memberField;
        Parent = parent;
        Subscripts = subscripts;
        this.StringIndex = stringIndex;
    }

    public string Name
    {
        get
        {
            // Built as member name, then subscripts, then string index: element {1,1,2} of temp
            // gives temp[1,1,2], and character 3 of string s gives s[3]; a null MemberField gives
            // an empty base name.
            var memberName = MemberField?.Name ?? "";

            string subscript = Subscripts != null ? $"[{string.Join(",", Subscripts)}]" : "";
            string sidx = this.StringIndex != -1 ? $"[{this.StringIndex}]" : "";
            return $"{memberName}{subscript}{sidx}";
        }
    }

    public TagFormat Format => MemberField.Format;

    public uint Offset
    {
        get
        {
            // Computed on first read as the parent's offset plus this node's relative offset,
            // which recurses up to the root.
            if (_Offset == null)
            {
                _Offset = CalculateOffset();
            }

            return _Offset.Value;
        }
    }

    public DataBlockArea DataBlockArea
    {
        get
        {
            if (_DbArea == null)
            {
                _DbArea = GetDbArea();
            }

            return _DbArea.Value;
        }
    }

    /// <summary>
    /// The area comes from the nearest node, this one included, whose member is an AreaRootMember;
    /// with none, a null area is passed. Format.Size must have a value.
    /// </summary>
    public TagAddress Address => new TagAddress((AreaRoot.MemberField as AreaRootMember)?.Root?.Area, Offset,
        Format.Size.Value, DataBlockArea);

    public TagInstance Parent { get; }
    private TagInstance AreaRoot => FindAncestor(a => a.MemberField is AreaRootMember, true);

    /// <summary>
    /// Sorted once and cached so Find can take the last child starting at or before a target
    /// offset.
    /// </summary>
    private List<TagInstance> ChildrenSortedByOffset => this._ChildrenSortedByOffset ?? (this._ChildrenSortedByOffset = this.Children.OrderBy(c => c.Offset).ToList());

    public List<TagInstance> Children
    {
        get
        {
            // ConstructChildren is lazy, so ToList forces the whole expansion once here and later
            // reads reuse it.
            return _Children ?? (_Children = ConstructChildren().ToList());
        }
    }

    /// <summary>
    ///     Get the next leaf that can be found starting from the right leaf of the tag instance that
    ///     we start our search from.
    ///     For example, if called on a TagInstance that represents member f in struct A, it would return the first leaf
    ///     of member g in A, if it exists (if not, first leaf of member h).
    ///     If all fields of A have been processed (i.e. g, h are nonexistant), it would return null.
    ///     For convenience, one can also imagine this function returning the next leaf instance when flattening B.
    ///     struct A
    ///     {
    ///     int e;
    ///     float f;
    ///     bool g;
    ///     byte h;
    ///     }
    ///     so g would continue with h, with even possibly yet deeper structures making no difference.
    /// </summary>
    /// <returns>the first leaf that is not a child of the current tag instance</returns>
    public TagInstance GetNextLeaf()
    {
        return FindSiblingLeaf();
    }

    public TagInstance GetLastLeaf()
    {
        return FindSiblingLeaf(true);
    }

    /// <summary>
    /// Only valid on leaves. At each ancestor, starting at the parent, it finds this node in that
    /// ancestor's flattened leaves, reversed when searching backward, and returns the leaf after
    /// it. If this node is last there, it moves one level up. At the topmost ancestor it wraps
    /// around and returns that ancestor's first leaf, which is the last leaf when searching
    /// backward. Null comes back only when this node has no parent.
    /// </summary>
    private TagInstance FindSiblingLeaf(bool searchBackward = false)
    {
        if (Children.Any())
        {
            throw new InvalidOperationException("Not a leaf tag instance.");
        }

        var ancestorToDive = Parent;
        while (ancestorToDive != null)
        {
            var parentLeaves = ancestorToDive.GetLeaves().ToList();
            if (searchBackward)
            {
                parentLeaves.Reverse();
            }

            var firstLeaf = parentLeaves.First();
            using (var leaf = parentLeaves.GetEnumerator())
            {
                while (leaf.MoveNext())
                {
                    // Uses the overloaded ==, so a structurally equal instance also matches; if
                    // nothing matches, the enumerator ends and the next MoveNext fails, sending
                    // the search upward.
                    if (leaf.Current != null && leaf.Current == this)
                    {
                        break;
                    }
                }

                if (leaf.MoveNext())
                {
                    return leaf.Current;
                }
                else
                {
                    if (ancestorToDive.Parent == null) //no parentleaf left
                    {
                        return firstLeaf;
                    }
                    else
                    {
                        ancestorToDive = ancestorToDive.Parent;
                    }
                }
            }
        }

        return null;
    }

    private uint CalculateOffset()
    {
        // A node without a parent starts at zero.
        var parentOffset = Parent?.Offset ?? 0;
        var relativeOffset = GetRelativeOffset();
        return parentOffset + relativeOffset;
    }

    private uint GetRelativeOffset()
    {
        // The member offset follows the area layout: classic, retentive, or neither for volatile.
        var memberOffset = MemberField.GetOffset(DataBlockArea == DataBlockArea.Classic,
            DataBlockArea == DataBlockArea.Retentive);

        var elementOffset = 0U;
        if (MemberField is IArrayMember arrayMember && Subscripts != null)
        {
            // Array elements add the offset of the element addressed by Subscripts within the
            // array.
            elementOffset = (uint)arrayMember.GetElementOffset(Subscripts, DataBlockArea);
        }
        
        // NOTE: assuming that memberOffset is a multiple of the packed Format.Size.
        var stringElementOffset = 0U;
        if (MemberField is StringMember && this.StringIndex != -1)
        {
            // Characters start after two packed-size units: with packed size 1, index 1 adds 2 and
            // index 3 adds 4; with packed size 2, index 1 adds 4.
            int packedSize = this.Format.PackedSize.Value;
            stringElementOffset =  (uint)((2 + this.StringIndex-1) * packedSize);
        }

        return memberOffset + elementOffset + stringElementOffset;
    }

    private DataBlockArea GetDbArea()
    {
        // The first member on the path from the root, outermost first, that exposes IPlainMember
        // decides the area; when none does, the node counts as classic. Classic takes precedence
        // over retain, and a non-classic, non-retain member is volatile.
        var memberInformation = GetPathFromRoot().Select(t => t.MemberField).Select(m => m.OmsMember as IPlainMember)
            .FirstOrDefault(pm => pm != null);
        var isClassicDb = memberInformation?.IsClassic ?? true;
        var isRetainMember = memberInformation?.IsRetain ?? false;
        if (isClassicDb)
        {
            return DataBlockArea.Classic;
        }

        if (isRetainMember)
        {
            return DataBlockArea.Retentive;
        }

        return DataBlockArea.Volatile;
    }

    private TagInstance FindAncestor(Func<TagInstance, bool> predicate, bool includeSelf = true)
    {
        // With includeSelf false the search starts at the parent; null when no node in the chain
        // matches.
        var startingPoint = includeSelf ? this : Parent;
        var current = startingPoint;
        while (current != null)
        {
            if (predicate(current))
            {
                return current;
            }

            current = current.Parent;
        }

        return null;
    }

    private IEnumerable<TagInstance> ConstructChildren()
    {
        // Plain arrays give one child per subscript list, string arrays give character nodes for
        // each element, and plain strings give character nodes without subscripts. Other members
        // give one child each, and every child gets this node as Parent.
        var immediateChildren = MemberField.GetImmediateChildren();
        foreach (var child in immediateChildren)
        {
            if (child is IArrayMember arrayChild)
            {
                StringMember stringChild = child as StringMember;
                foreach (var subscripts in arrayChild.GetAllElementSubscripts())
                {
                    if (stringChild != null)
                    {
                        foreach (var stat in GetStringTags(stringChild, subscripts))
                            yield return stat;
                    }
                    else
                    {
                        yield return new TagInstance(child, this, subscripts);
                    }
                }
            }
            else
            {
                if (child is StringMember stringChild)
                {
                    foreach (var stat in GetStringTags(stringChild, null))
                        yield return stat;
                }
                else
                {
                    yield return new TagInstance(child, this);
                }
            }
        }
    }

    private IEnumerable<TagInstance> GetStringTags(StringMember stringChild, List<int> subscripts)
    {
        // Indices run from 1 to StringLength - 1: StringLength 4 yields 1, 2 and 3, and
        // StringLength 1 or less yields none.
        for (int stringIdx = 1; stringIdx < stringChild.StringLength; stringIdx++)
            yield return new TagInstance(stringChild, this, subscripts, stringIdx);
    }

    public IEnumerable<TagInstance> GetLeaves()
    {
        if (!Leaves.Any())
        {
            Leaves.AddRange(WalkLeaves());
        }

        return Leaves;
    }

    private IEnumerable<TagInstance> WalkLeaves()
    {
        // A childless node is its own leaf, except an area root, so an empty area has no leaves;
        // otherwise the children's cached leaves are concatenated in child order.
        if (!Children.Any())
        {
            if (!(MemberField is AreaRootMember))
            {
                // leaf member or empty array or empty structure
                yield return this;
            }
        }
        else
        {
            foreach (var leaf in Children.SelectMany(c => c.GetLeaves()))
            {
                yield return leaf;
            }
        }
    }

    private IEnumerable<TagInstance> GetPathFromRoot()
    {
        // The recursion emits the outermost ancestor first and this node last.
        if (Parent != null)
        {
            foreach (var inst in Parent.GetPathFromRoot())
            {
                yield return inst;
            }
        }

        yield return this;
    }

    public TagInstance FindExact(IEnumerator<string> searchPath)
    {
        // The enumerator is advanced in place; when it runs out, the current node is the match.
        if (!searchPath.MoveNext())
        {
            return this;
        }

        var key = searchPath.Current;
        // Unnamed children are looked through, so their own children are matched at this level.
        // Names compare case-insensitively, and a missing segment makes the whole search return
        // null.
        var foundChild = Children.SelectMany(c => string.IsNullOrEmpty(c.Name) ? c.Children : new List<TagInstance>{c})
            .FirstOrDefault(c => string.Compare(c.Name, key, StringComparison.InvariantCultureIgnoreCase) == 0);
        return foundChild?.FindExact(searchPath);
    }


    public bool IsLeaf => !Children.Any();

    public TagInstance Find(long offset, long width)
    {
        // A leaf at exactly the requested offset matches only if its bit width equals width; a
        // leaf at another offset falls through to an empty child list and yields null.
        if (offset == Offset && IsLeaf)
        {
            if (width != this.Address.BitWidth)
                return null;
            return this;
        }

        // Picks the last candidate starting at or before the target, among containers and leaves
        // of matching width: for children at 0, 4 and 8 and target 6, the child at 4 is searched
        // next.
        var matchedChild = this.ChildrenSortedByOffset
            .Where(c => c.Children.Any() || c.Address.BitWidth == width)
            .Where(c => c.Offset <= offset)
            .LastOrDefault();
        return matchedChild?.Find(offset, width);
    }

    public IEnumerable<TagInstance> FindFuzzy(IEnumerator<string> searchPath)
    {
        if (!searchPath.MoveNext())
        {
            return new[] {this};
        }

        // An exact case-insensitive match continues down the path. Otherwise the search stops here
        // and returns every child whose uppercased name contains the key, ignoring any remaining
        // segments. A null segment becomes an empty key, which every child name contains.
        var key = searchPath.Current?.ToUpperInvariant() ?? "";
        var foundChild = Children.FirstOrDefault(c => string.Compare(c.Name, key, StringComparison.InvariantCultureIgnoreCase) == 0);
        return foundChild != null ? foundChild.FindFuzzy(searchPath) : Children.Where(c => c.Name.ToUpperInvariant().Contains(key));
    }

    public string GetFullName()
    {
        // Names join with dots from the root down. The first non-empty name is wrapped in quotes,
        // and later names containing a dot are quoted too, so root Data with child temp[1] gives
        // "Data".temp[1].
        string containerPath = Parent?.GetFullName() ?? "";
        if (containerPath == "" && Name != "")
        {
            return "\"" + Name + "\"";
        }
        else if (containerPath != "")
        {
            containerPath += ".";
        }

        string escName = Name.Contains('.') ? $"\"{Name}\"" : Name;
        return containerPath + escName;
    }

    #region Equals and GetHashCode

    public override bool Equals(object obj)
    {
        return Equals(obj as TagInstance);
    }

    /// <summary>
    /// Equal when the members are equal, the parents are equal (compared recursively up to the
    /// root), the string indices match and the subscripts match in order, with two null subscript
    /// lists counting as equal.
    /// </summary>
    protected bool Equals(TagInstance other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (!Equals(this.MemberField, other.MemberField))
            return false;
        if (!Equals(this.Parent, other.Parent))
            return false;
        if (this.StringIndex != other.StringIndex)
            return false;
        if (this.Subscripts == null && other.Subscripts == null)
            return true;
        if (this.Subscripts == null || other.Subscripts == null)
            return false;

        return this.Subscripts.SequenceEqual(other.Subscripts);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Subscripts fold in order, so {1,2} and {2,1} normally hash differently; the parent's
            // hash recurses up the chain, matching the parent comparison in Equals.
            int subscriptsHash = 0;
            if (Subscripts != null)
            {
                foreach (var subscript in Subscripts)
                    subscriptsHash = (subscriptsHash * 31) ^ subscript;
            }

            int hashCode = (MemberField != null ? MemberField.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ subscriptsHash;
            hashCode = (hashCode * 397) ^ (StringIndex);
            hashCode = (hashCode * 397) ^ (Parent != null ? Parent.GetHashCode() : 0);
            return hashCode;
        }
    }

    public static bool operator ==(TagInstance l, TagInstance r)
    {
        // The reference checks come first, so two nulls compare equal and Equals is never called
        // on null.
        if (ReferenceEquals(l, r))
            return true;
        if (ReferenceEquals(l, null))
            return false;
        if (ReferenceEquals(r, null))
            return false;

        return l.Equals(r);
    }

    public static bool operator !=(TagInstance l, TagInstance r)
    {
        return !(l == r);
    }

    #endregion
}
