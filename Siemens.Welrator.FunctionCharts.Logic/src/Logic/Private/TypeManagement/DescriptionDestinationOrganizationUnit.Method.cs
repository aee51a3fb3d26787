using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using System.Windows.Forms;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
  /// <summary>
  /// Helper class of DescriptionDestination
  /// </summary>
  internal sealed class DescriptionDestinationOrganizationUnit : DescriptionDestinationBase
  {
    #region declarations

    /// <summary>
    /// Id of the attribute holding the time stamp of the last modification
    /// </summary>
    private const int TimeStampLastModifiedAttributeId = 7;

    /// <summary>
    /// Last change time of the compared org unit
    /// </summary>
    private DateTime m_ModifiedTime;

    #endregion

    #region Properties

    /// <summary>
    /// Get/Sets the compare status of the API function
    /// </summary>
    internal IEsResult StatusCompare { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Initialize this object
    /// </summary>
    /// <param name="orgUnit">The new organization unit</param>
    /// <param name="context">TypeManagementContext</param>
    public DescriptionDestinationOrganizationUnit (IDomainObject orgUnit, TypeManagementContext context) :
      base (orgUnit, context)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Invoked by the typeManager that kicks off the comparison between
    /// source and Destination
    /// </summary>
    /// <param name="source">Specifies the source (= type to be used to
    /// update the library)</param>
    public override void MergeInternal (DescriptionSourceBase source)
    {
      // The base merge links this destination to the source first. The modification time is read
      // only after that, so it reflects the old object as it was at comparison time.
      base.MergeInternal (source);

      // CanUpdate compares this snapshot with a fresh read and refuses the update if they differ.
      m_ModifiedTime = GetModifiedTime (this.OldObject);
    }

    /// <summary>
    /// Check that passed orgUnit is compatible with current comparison and can
    /// be updated
    /// </summary>
    /// <param name="orgUnit">Specifies the object to update</param>
    /// <returns>OK or error code</returns>
    public IEsResult CanUpdate (OrganizationUnit orgUnit)
    {
      // Without a DomainBuilder this difference came from a compare-only run. It is a caller
      // error, so it throws rather than returning a result code.
      if ( this.DomainBuilder == null )
      {
        throw new ArgumentException ( "The IObjectDifferences were created for " +
                                      "comparison only. They cannot be used to perform an update.");
      }

      if ( this.OldObject == null || m_ModifiedTime == null || this.ObjectParams == null )
      {
        throw new ArgumentException ("Invalid IObjectDifference object");
      }
      // Both the object identity and the time stamp must match the state at comparison. Otherwise
      // the computed mapping may describe a different or since-edited interface.
      if ( ! this.OldObject.Equals ( orgUnit ) || ! m_ModifiedTime.Equals ( GetModifiedTime ( orgUnit ) ) )
      {
        throw new ArgumentException ( "The OrganizationUnit does not match or has been modified since the "
                                      + "comparison" );
      }

      // The checks run in order: read-only, then extensible IOs, then invoking loupes. The first
      // hit decides, and only if none applies is the stored compare status returned.
      if (Tools.GetCoreAttributes (orgUnit.CoreObject).IsConstant)
      {
        return EsResult.ElementIsReadOnly;
      }

      if (Context.UsesExtensibleIOs)
      {
        // V14: No change of OrgUnit if extensible IOs are involved!
        return new EsResult(ResultCode.OperationCancelled);
      }

      // V15: No change of OrgUnit if it is invoked by loupes
      if(Tools.GetLinkedObjectCount(orgUnit.CoreObject, Siemens.Welrator.FunctionCharts.CoreModel.LoupeData.InRelations.InvokingLoupes) > 0)
      {
        // A single invoking loupe is enough to cancel.
        return new EsResult(ResultCode.OperationCancelled);
      }

      // This is the status stored after comparison. It is not recomputed here.
      return this.StatusCompare;
    }

    /// <summary>
    /// private method returns last change time of the org unit
    /// </summary>
    /// <param name="orgUnit">object for which to retrive time</param>
    /// <returns>date time value of last change</returns>
    private static DateTime GetModifiedTime (IDomainObject orgUnit)
    {
      object val = orgUnit.GetAttribute ( TimeStampLastModifiedAttributeId );
      // Unboxing cast: it throws if the attribute value is null or not a boxed DateTime.
      return (DateTime) val;
    }

    /// <summary>
    /// Gets an enumeration of all domain objects instantiating this type
    /// </summary>
    public override IEnumerable<IDomainObject> Instances
    {
      get
      {
        // Instances are listed only under the new core model and for a type that already existed.
        // In every other case the sequence is empty.
        if ( this.Context.NewCoreModel && ! this.IsNew )
        {
          // The using block disposes the collection when enumeration ends, including when the
          // consumer stops early.
          using ( var invocations = this.DomainBuilder.DomainObject.CoreObject.GetLinkedObjects 
            ( Siemens.Welrator.FunctionCharts.CoreModel.OrgUnitData2.Invocations, GetLinkedObjectsFlags.IgnoreModification ) )
          {
            foreach ( ICoreObject invocation in invocations )
            {
              var inv = DomainFactory.Map<Invocation> ( invocation, true );
              
              // Each invocation yields its variable root, not the invocation object itself.
              yield return inv.VariableRoot;
            }
          }
        }
      }
    }

    /// <summary>
    /// Merging two IObjectDifferences cannot work for OrganizationUnits --
    /// would need to be performed at the member level (i.e. they can only
    /// contain entries of the type DescriptionSourceBase)
    /// </summary>
    /// <param name="partner">The other IObjectDifference to merge with</param>
    /// <exception cref="System.InvalidOperationException">Always thrown</exception>
    public override void Merge (IObjectDifference partner)
    {
      throw new System.InvalidOperationException ("OrganizationUnit differences cannot "
        + "be merged or split");
    }

    /// <summary>
    /// Splitting two IObjectDifferences cannot work for OrganizationUnits --
    /// would need to be performed at the member level (i.e. they can only
    /// contain entries of the type DescriptionSourceBase)
    /// </summary>
    /// <param name="removed">will not even be set</param>
    /// <param name="added">will not even be set</param>
    /// <exception cref="System.InvalidOperationException">Always thrown</exception>
    public override void Split (out IObjectDifference removed,
      out IObjectDifference added)
    {
      throw new System.InvalidOperationException ("OrganizationUnit differences cannot "
        + "be merged or split");
    }
    #endregion
  }
}
