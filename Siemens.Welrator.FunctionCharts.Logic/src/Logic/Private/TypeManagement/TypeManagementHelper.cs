/*
 * Checks whether two org units share an interface: the second unit becomes the source description
 * and the first the destination, both on one new context. The two are merged and their mapping
 * calculated before the interface check runs, and true means the result is null or OK.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
  /// <summary>
  /// Helper methods for type management
  /// </summary>
  internal static class TypeManagementHelper
  {
    public static bool CompareInterface
      (
      IDomainObject orgUnit1,
      IDomainObject orgUnit2,
      bool checkOrgUnitName,
      bool checkIOVariableName
      )
    {
      // A fresh context per call means flags such as UsesExtensibleIOs, which the source
      // constructor sets when an IO variable is extensible, never leak in from other comparisons.
      var context = new TypeManagementContext();
      var descriptionSource = new DescriptionSourceBase(
        (OrganizationUnit)orgUnit2, context);

      var descriptionDestination = new DescriptionDestinationOrganizationUnit(
        (OrganizationUnit)orgUnit1, context);
      // Must run before CalcMapping; it also reads the first unit's last-modified time attribute.
      descriptionDestination.MergeInternal(descriptionSource);

      // Calculate mapping
      VisitorCalculateMapping visitorCalculateMapping =
        new VisitorCalculateMapping(descriptionSource, descriptionDestination);
      visitorCalculateMapping.CalcMapping();


      IEsResult result =
        new VisitorCheckInterface(descriptionDestination, checkOrgUnitName,
          checkIOVariableName).Start(null);

      // OK check, only WrongInterface or NoError allowed
      return EsResultHelper.IsNullOrOK(result);
    }

    public static bool IsSupportedBlockType(IDomainObject type)
    {
      return type is FunctionBlock || type is Function;
    }
  }
}
