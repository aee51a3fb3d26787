using System;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
  /// <summary>
  /// Manages comparisons between types, i.e. between two IOrganizationUnits.
  /// One is usually an org unit defined in the IEC library, another one an
  /// organization unit in the user project
  /// </summary>
  /// 
  internal class TypeManagerCompare : TypeManager
  {
    #region declarations

    /// <summary>
    /// Type id of a function block
    /// </summary>
    private const int FunctionBlockTypeId = 7;

    /// <summary>
    /// Type id of a function
    /// </summary>
    private const int FunctionTypeId = 8;

    /// <summary>
    /// Denotes the bew org unit
    /// </summary>
    private OrganizationUnitParams m_NewOrgUnitParams;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes the type manager for an update process
    /// </summary>
    /// <param name="orgUnit">The actual organization unit</param>
    /// <param name="orgUnitParams">The new organization unit containing the view and new iomodel</param>
    public TypeManagerCompare (OrganizationUnit orgUnit,
      OrganizationUnitParams orgUnitParams) : 
      base (orgUnit)
    {
      this.m_NewOrgUnitParams = orgUnitParams;
    }

    #endregion
    #region Methods

    /// <summary>
    /// Compare type with main org unit
    /// </summary>
    /// <param name="callHook">Denots whether the corresponding hook has to be called</param>
    /// <returns>Result</returns>
    /// 
    public IEsResult Compare (bool callHook)
    {
      IEsResult result = EsResult.OK;

      // Create DomainObject for the new library
      DomainBuilder newObjectBuilder =
        GetBuilder (this.m_NewOrgUnitParams,
          this.SourceOrganizationUnit.Parent as Declarations);

      // A missing builder or a type id change, for example function block to function, cancels the
      // comparison.
      if ( newObjectBuilder == null ||
           this.SourceOrganizationUnit.DomainType.Id != this.m_NewOrgUnitParams.TypeId )
      {
        return new EsResult(ResultCode.OperationCancelled);
      }

      // The new domain object must exist before the destination description can wrap it.
      result = newObjectBuilder.CreateDomainObject(null);
      if (!EsResultHelper.IsNullOrOK(result))
      {
        return result;
      }

      // Make comparision with old org unit

      // Initialize Context for old
      var sourceDescriptionForOld = new DescriptionSourceBase (
        this.SourceOrganizationUnit, this.Context);

      // Compare old and new with destinationDescription
      var destinationDescription = new DescriptionDestinationOrganizationUnit(
        newObjectBuilder.DomainObject, this.Context);

      // Calculate new OrganizationUnit
      destinationDescription.MergeInternal (sourceDescriptionForOld);

      // This must be assigned before the mapping, because DescriptionSource reads through it.
      this.DestinationOrganizationUnit = destinationDescription;

      // Kick off comparisons by calculating mapping
      VisitorCalculateMapping visitorCalculateMapping =
        new VisitorCalculateMapping(this.DescriptionSource,
        this.DestinationOrganizationUnit);
      visitorCalculateMapping.CalcMapping();


      // Call hook         
      if ( callHook && this.TargetSystem != null )
      {
        // The hook's result replaces OK as the starting result handed to the status calculation.
        result = this.TargetSystem.OnTypeUpdate ( HookMode.TypeGroupCompare,
                                                  this.DestinationOrganizationUnit );
      }

      // Check interface and set statusCompare
      result = new VisitorCalculateStatus (this.DestinationOrganizationUnit)
                 .Start (result);

      // This is the status visitor's result, which started from the hook result or OK.
      return result;
    }

    /// <summary>
    /// Factory method to create the DomainBuilder.
    /// Use this to create DomainBuilders for compare, because we
    /// don't have an DomainParent yet. We create an object that
    /// replaces the parent temporarily and provides enough functionality
    /// for compare.
    /// The DomainBuilder will check the name but we have the name of the
    /// OrgUnit.
    /// </summary>
    /// <param name="orgUnitParams">The params for new builder</param>
    /// <param name="parent">The parent object of new builder</param>
    /// <returns>The builder or null, if the type is not supported</returns>
    private static DomainBuilder GetBuilder (OrganizationUnitParams orgUnitParams,
      Declarations parent)
    {
      // Returning null signals an unsupported type; Compare then cancels.
      if ( orgUnitParams == null ||
           parent == null )
        return null;

      switch ( orgUnitParams.TypeId )
      {
        case FunctionBlockTypeId:
          return new FunctionBlock.Builder (orgUnitParams, parent);

        case FunctionTypeId:
          return new Function.Builder (orgUnitParams, parent);

        // Any other type id is unsupported.
        default:
          return null;
      }
    }
    #endregion
  }
}
