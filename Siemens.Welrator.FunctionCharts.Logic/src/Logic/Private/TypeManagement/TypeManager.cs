using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.FunctionCharts.Logic.Common;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
  /// <summary>
  /// Helper class for comparison and update of an OrgUnit
  /// </summary>
  internal class TypeManager
  {
    #region declarations

    /// <summary>
    /// Represents the OrganizationUnit
    /// </summary>
    private OrganizationUnit m_SourceOrganizationUnit;

    /// <summary>
    /// Represents the Destiation Org unit
    /// </summary>
    private DescriptionDestinationOrganizationUnit m_DestinationOrgUnit;

    /// <summary>
    ///  Context information about the current update / compare
    /// </summary>
    private TypeManagementContext m_Context;

    #endregion

    #region Constructors

    /// <summary>
    /// Protected constructor for compare and update
    /// </summary>
    /// <param name="orgUnit">The actual Oranization Unit</param>
    protected TypeManager(OrganizationUnit orgUnit)
    {
      this.m_SourceOrganizationUnit = orgUnit;
      // Compare-only path: there is no destination yet, so DescriptionSource cannot be used until
      // DestinationOrganizationUnit is set.
      this.m_Context = new TypeManagementContext();
    }

    /// <summary>
    /// Protected constructor for update
    /// </summary>
    /// <param name="orgUnit">The actual Oranization Unit</param>
    protected TypeManager(OrganizationUnit orgUnit, DescriptionDestinationOrganizationUnit destinationOrgUnit)
    {
      this.m_SourceOrganizationUnit = orgUnit;
      this.m_DestinationOrgUnit = destinationOrgUnit;
      // The destination's context is reused, so flags gathered while comparing, such as extensible
      // IOs, still govern the update.
      this.m_Context = destinationOrgUnit.Context;
      this.m_Context.StartUpdate();
    }

    #endregion
    #region Properties

    /// <summary>
    /// Manager context
    /// </summary>
    protected TypeManagementContext Context
    {
      get { return this.m_Context; }
    }

    /// <summary>
    /// Gets the OrganizationUnit
    /// </summary>
    public OrganizationUnit SourceOrganizationUnit
    {
      get { return this.m_SourceOrganizationUnit; }
    }

    /// <summary>
    /// Returns the framework instance associated with this org unit
    /// </summary>
    protected FunctionChartsFrame FunctionChartsFrame
    {
      get { return this.m_SourceOrganizationUnit.Frame; }
    }

    /// <summary>
    /// Returns the difference root object
    /// </summary>
    protected DescriptionSourceBase DescriptionSource
    {
      // This reads through the destination, so it throws while DestinationOrganizationUnit is
      // null.
      get { return this.m_DestinationOrgUnit.SourceObject; }
    }

    /// <summary>
    /// Gets the new OrganizationUnit
    /// </summary>
    public DescriptionDestinationOrganizationUnit DestinationOrganizationUnit
    {
      get { return this.m_DestinationOrgUnit; }
      set { this.m_DestinationOrgUnit = value; }
    }

    /// <summary>
    /// Gets the TargetSystem registered for this FCDOM item
    /// </summary>
    /// <returns>TargetSystem instance or null, if none is registered</returns>
    public TargetSystem TargetSystem
    {
      get
      {
        // The broker is loaded again on every access; nothing is cached.
        TargetBroker broker = TargetBroker.Load(SourceOrganizationUnit.WorkingContext);

        return broker.GetTargetSystem ( this.SourceOrganizationUnit );
      }
    }

    #endregion
  }
}
