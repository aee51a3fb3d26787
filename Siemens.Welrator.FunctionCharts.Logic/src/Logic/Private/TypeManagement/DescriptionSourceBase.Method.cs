using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
  /// <summary>
  /// Class representing an OrgUnit in the working library that may or may not
  /// be mapped by a DescriptionDestinationBase
  /// </summary>
  internal sealed class DescriptionSourceBase : DescriptionBase
  {
    #region declarations

    /// <summary>
    /// Id of the relation from a parent to its IO variables
    /// </summary>
    private const int IOVariablesRelationId = 502;

    /// <summary>
    /// Id of the relation from an OrgUnit to its instances
    /// </summary>
    private const int OrgUnitInstancesRelationId = 5505;

    /// <summary>
    /// Id of the attribute holding the extensible IO type of a variable
    /// </summary>
    private const int ExtensibleIOTypeAttributeId = 23001;

    /// <summary>
    /// The OrgUnit or IO variable represented by this object
    /// </summary>
    private IDomainObject m_SourceObject;

    /// <summary>
    /// Position of the represented object within its parent
    /// </summary>
    private int m_OldPosition;

    #endregion

    #region Internal Properties

    /// <summary>
    /// Gets the member descriptions of this object
    /// </summary>
    internal List<DescriptionSourceBase> MyMembers { get; private set; }

    /// <summary>
    /// Set if not represented in the new library
    /// </summary>
    internal DescriptionDestinationBase DestinationObject { get; set; }

    /// <summary>
    /// Gets whether this OrgUnit has been deleted after the type update
    /// </summary>
    internal bool IsRemoved { get { return DestinationObject == null; } }

    #endregion
    #region Properties

    /// <summary>
    /// Exposes the MicroObject part of the OrgUnit
    /// </summary>
    public IMicroObject MicroObject
    {
      get
      {
        // The cast requires the source object to be a DomainObject. Any other IDomainObject
        // implementation throws InvalidCastException.
        return ((DomainObject)this.m_SourceObject).MicroObject;
      }

    }

    /// <summary>
    /// Indicates whether this element denotes an OrgUnit
    /// </summary>
    public bool IsOrganizationUnit
    {
      get
      {
        return this.MicroObject.IsTypeOf(Siemens.Welrator.FunctionCharts.MicroModel.OrgUnitData.TypeId);
      }
    }

    /// <summary>
    /// Gets the object before the update
    /// </summary>
    public override IDomainObject OldObject
    {
      get { return this.m_SourceObject; }
    }

    /// <summary>
    /// Gets the object after the update (never set for a source)
    /// </summary>
    public override IDomainObject NewObject
    {
      get { return null; }
    }

    /// <summary>
    /// Gets an enumeration of all domain objects instantiating this element
    /// </summary>
    public override IEnumerable<IDomainObject> Instances
    {
      get
      {
        // Once any extensible IO was found in the context, no instances are reported, for org
        // units and variables alike.
        if ( this.Context.UsesExtensibleIOs )
        {
          yield break;
        }

        // Removed members report no instances only when the context deletes removed objects.
        // Otherwise instances of removed variables are still listed.
        if ( this.Context.RemovedObjectsDeleted && this.IsRemoved )
        {
          yield break;
        }

        if ( this.IsOrganizationUnit )
        {
          using ( IDomainObjectCollection instances =
            this.OldObject.GetLinkedObjects ( OrgUnitInstancesRelationId ) )
          {
            if ( instances != null )
            {
              foreach ( IDomainObject instance in instances )
              {
                yield return instance;
              }
            }
          }
        }
        else
        {
          // Each variable instance is found by index in every parent instance's IO list: the new
          // position under the new core model, the old one otherwise. Example: a variable moved
          // from old index 2 to new index 0 is read at ioVariables[0]. A removed variable has no
          // DestinationObject, so its old position is used.
          int position = this.Context.NewCoreModel && !this.IsRemoved
            ? this.DestinationObject.NewPosition
            : this.OldPosition;

          // Parent.Instances recurses upward to the owning org unit, then descends one level per
          // nesting depth.
          foreach ( IDomainObject parentInstance in this.Parent.Instances )
          {
            using ( IDomainObjectCollection ioVariables =
              parentInstance.GetLinkedObjects ( IOVariablesRelationId ) )
            {
              if ( ioVariables != null )
              {
                // The position must lie within every instance's IO list; an out-of-range index
                // throws.
                yield return ioVariables [position];
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets the creation parameters (never set for a source)
    /// </summary>
    public override ObjectParams ObjectParams
    {
      get { return null; }
    }

    /// <summary>
    /// Gets the position of the object before the update
    /// </summary>
    public override int OldPosition
    {
      get { return this.m_OldPosition; }
    }

    /// <summary>
    /// Gets the position of the object after the update (never set for a source)
    /// </summary>
    public override int NewPosition
    {
      // -1 means no position, the same marker the root uses for OldPosition.
      get { return -1; }
    }

    /// <summary>
    /// Gets the attribute differences (none for a source)
    /// </summary>
    public override IEnumerable<IAttributeDifference> Attributes
    {
      get { return Enumerable.Empty<IAttributeDifference> (); }
    }

    /// <summary>
    /// Gets the target system attribute differences (none for a source)
    /// </summary>
    public override IEnumerable<IAttributeDifference> TargetSystemAttributes
    {
      get { return Enumerable.Empty<IAttributeDifference> (); }
    }

    /// <summary>
    /// Gets the members that have been removed
    /// </summary>
    public override IEnumerable<IObjectDifference> Members
    {
      get
      {
        // Only removed members are returned; mapped members are skipped.
        foreach ( DescriptionSourceBase member in this.MyMembers )
        {
          if ( member.IsRemoved )
          {
            yield return member;
          }
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initialize this object
    /// </summary>
    /// <param name="orgUnit"> denotes the OrgUnit being the root of this difference</param>
    public DescriptionSourceBase (OrganizationUnit orgUnit, TypeManagementContext context) :
      base (context, null)
    {
      this.m_SourceObject = orgUnit;
      // The root org unit has no position within a parent, hence -1.
      this.m_OldPosition = -1;
      this.InitMembers (orgUnit.IOVarDeclaration);
    }



    /// <summary>
    /// Initialize this object
    /// </summary>
    /// <param name="ioVariable">IoVariable or IoVarBlock</param>
    /// <param name="context">TypeManagementContext</param>
    /// <param name="parent">Parent root denoting the owning OrgUnit</param>
    private DescriptionSourceBase (IDomainObject ioVariable,
                                   int index,
                                   TypeManagementContext context,
                                   DescriptionSourceBase parent) : base (context, parent)
    {
      this.m_SourceObject = ioVariable;
      this.m_OldPosition = index;
      // This recurses through each variable's own IO members, so the whole nested IO tree is built
      // at construction.
      this.InitMembers (ioVariable);
    }

    /// <summary>
    /// Initializes the Members of this object
    /// </summary>
    /// <param name="ioVariableParent">assumed to be an IO variable or OrgUnit</param>
    private void InitMembers (IDomainObject ioVariableParent)
    {
      using ( IDomainObjectCollection ioVariables =
        ioVariableParent.GetLinkedObjects ( IOVariablesRelationId ) )
      {
        // Unlike Instances, there is no null check here: the relation must yield a collection.
        this.MyMembers = new List<DescriptionSourceBase> ( ioVariables.Count );

        for ( int i = 0; i < ioVariables.Count; i++ )
        {
          var variable = ioVariables [i];

          // V14: check for extensible IOs, if we find such an object, we perform no update
          if ( (int) variable.GetAttribute ( ExtensibleIOTypeAttributeId ) != (int) ExtensibleIOType.None )
          {
            Context.SetExtensibleIOs ();
          }

          // The loop index becomes the old position, which Instances uses to locate this variable
          // in each instance.
          var newObject = new DescriptionSourceBase ( variable, i, this.Context, this );
          this.MyMembers.Add ( newObject );
        }
      }
    }

    /// <summary>
    /// Produces a customized textual representation of the object
    /// </summary>
    /// <returns>The textual representation of this object</returns>
    public override string ToString ()
    {
      return string.Format ( "{0}({1})", this.GetType ().Name, this.OldObject );
    }

    /// <summary>
    /// Abstract method of the base class, which should return an
    /// enumeration value for the operation of the current
    /// difference denoting a modification, add or remove.
    /// </summary>
    /// <returns>the enumeration value describing the change</returns>
    protected override DifferenceDetails GetMyDifferenceDetails ()
    {
      DifferenceDetails difference = DifferenceDetails.Modified;

      // A source with no destination counts as removed. Any mapped source counts as Modified, even
      // if nothing changed.
      if ( this.DestinationObject == null )
      {
        difference = DifferenceDetails.Removed;
      }

      return difference;
    }

    /// <summary>
    /// Merges this removed object with a newly added one
    /// </summary>
    /// <param name="partner">The other IObjectDifference to merge with</param>
    public override void Merge (IObjectDifference partner)
    {
      DescriptionDestinationBase destination = partner as DescriptionDestinationBase;

      if ( destination == null )
      {
        throw new ArgumentException ( "One of the merge partners must denote a newly added "
          + "object, the other one a removed object" );
      }

      // The destination side owns the merge logic, whichever partner the call started from.
      destination.Merge ( this );
    }

    /// <summary>
    /// Splits a mapped object into a removed and an added object
    /// </summary>
    /// <param name="removed">The removed part</param>
    /// <param name="added">The added part</param>
    public override void Split (out IObjectDifference removed,
      out IObjectDifference added)
    {
      // Splitting needs a mapped pair; a removed source has no destination to split.
      if ( this.IsRemoved )
      {
        throw new InvalidOperationException ( "Difference must denote a mapped object "
          + "(neither added nor removed)" );
      }

      // The destination produces both out values.
      this.DestinationObject.Split ( out removed, out added );
    }
    #endregion
  }
}
