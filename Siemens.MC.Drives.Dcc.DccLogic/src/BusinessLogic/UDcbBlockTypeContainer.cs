/*
 * Wraps a core object of the block type container data type, whose type the constructor checks.
 * The owning main target is derived from the core object's parent on demand. The block types
 * linked to the container can be counted or copied out. Two wrappers are equal, and hash alike,
 * exactly when they wrap the same core object, so separate wrapper instances can serve as one
 * dictionary key or be deduplicated.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using Siemens.Automation.ObjectFrame;
  using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;

  /// <summary>
  /// Holds all the required information for a DcbBlockContainer.
  /// </summary>
  internal class UDcbBlockTypeContainer : IEquatable<UDcbBlockTypeContainer>
  {
    /// <summary>
    /// Returns null when the core object has no parent; otherwise it returns a new wrapper on every
    /// call.
    /// </summary>
    public UMainNonProgramableTarget MainNonProgramableTarget
    {
      get
      {
        var mainNonProgramableTargetCoreObject = this.CoreObject.GetParent();
        if (mainNonProgramableTargetCoreObject == null)
        {
          return null;
        }

        return new UMainNonProgramableTarget(mainNonProgramableTargetCoreObject);
      }
    }

    public ICoreObject CoreObject { get; }

    public UDcbBlockTypeContainer(ICoreObject blockContainerCore)
    {
      if (blockContainerCore == null)
      {
        throw new ArgumentNullException(nameof(blockContainerCore));
      }

      if (!blockContainerCore.IsTypeOf(typeof(DcbBlockTypeContainerData)))
      {
        throw new ArgumentException("CoreObject must be DcbBlockTypeContainerData! It was " + blockContainerCore.GetObjectType()?.FullName, nameof(blockContainerCore));
      }

      this.CoreObject = blockContainerCore;
    }

    internal bool HasBlockTypeInstances()
    {
      // The linked-object collection is disposed as soon as the count has been read.
      using (var linkedObjects = this.CoreObject.GetLinkedObjects(DcbBlockTypeContainerData.DcbBlockTypes))
      {
        return linkedObjects.Count > 0;
      }
    }

    internal void Delete()
    {
      // Skips the call when a delete of this object is already under way, so it is not started a
      // second time.
      if (!this.CoreObject.IsDeleting)
      {
        this.CoreObject.Delete();
      }
    }

    /// <summary>
    /// Copies the links into a list so that the caller can still use them after the linked-object
    /// collection has been disposed.
    /// </summary>
    internal List<ICoreObject> GetBlockTypeInstances()
    {
      var blockTypeInstances = new List<ICoreObject>();
      using (var linkedObjects = this.CoreObject.GetLinkedObjects(DcbBlockTypeContainerData.DcbBlockTypes))
      {
        foreach (var blockTypeInstance in linkedObjects)
        {
          blockTypeInstances.Add(blockTypeInstance);
        }
      }

      return blockTypeInstances;
    }

    #region Equality and Hash
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      var containerToCheck = obj as UDcbBlockTypeContainer;
      if (containerToCheck == null)
      {
        return false;
      }

      return this.Equals(containerToCheck);
    }

    public bool Equals(UDcbBlockTypeContainer other)
    {
      // == on the interface type is reference equality, so only the very same core object instance
      // counts as equal.
      return this.CoreObject == other.CoreObject;
    }

    public override int GetHashCode()
    {
      // The hash depends only on the core object, which keeps it consistent with Equals.
      return -2139659803 + EqualityComparer<ICoreObject>.Default.GetHashCode(this.CoreObject);
    }

    public static bool operator ==(UDcbBlockTypeContainer container1, UDcbBlockTypeContainer container2)
    {
      // The default comparer handles nulls: two nulls are equal, one null is unequal, and
      // otherwise Equals(UDcbBlockTypeContainer) decides.
      return EqualityComparer<UDcbBlockTypeContainer>.Default.Equals(container1, container2);
    }

    public static bool operator !=(UDcbBlockTypeContainer container1, UDcbBlockTypeContainer container2)
    {
      return !(container1 == container2);
    }
    #endregion
  }
}
