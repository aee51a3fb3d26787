/*
 * Wraps an existing browsable test case and shows it as a browsable of the fixed type
 * "SystemTest.Browsable.SystemTestcase". The object is also its own type info. It has no
 * relations: GetRelatedObjects returns an empty collection for any relation names. GetService
 * passes IPropertyContainer requests on to the wrapped browsable, so property values come from it.
 * It answers IBrowsable with itself and returns null for every other service type.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using System;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Browsables
{
  internal class OpennessSystemTestcase : IBrowsable,
                                          IBrowsableTypeInfo,
                                          IServiceProvider
  {
    /// <summary>
    /// The wrapped test case; its only use here is as the source of the property container returned
    /// by GetService.
    /// </summary>
    private readonly IBrowsable m_TestcaseBrowsable;

    #region Constructor
    public OpennessSystemTestcase(IBrowsable testcaseBrowsable)
    {
      // A null argument is rejected at construction, so GetService can later call into the wrapped
      // browsable without a null check.
      if (testcaseBrowsable == null)
      {
        throw new ArgumentNullException(nameof(testcaseBrowsable));
      }
      m_TestcaseBrowsable = testcaseBrowsable;
    }
    #endregion

    #region IBrowsable Members

    /// <inheritdoc />
    public bool IsLink { get { return false; } }

    /// <inheritdoc />
    public bool IsDeleted { get { return false; } }

    /// <inheritdoc />
    public bool SupportsMultiRelationQuery { get { return false; } }

    /// <inheritdoc />
    public string TypeName => "SystemTest.Browsable.SystemTestcase";

    /// <inheritdoc />
    public IBrowsableTypeInfo[] GetBaseTypes() => Array.Empty<IBrowsableTypeInfo>();

    /// <inheritdoc />
    public IBrowsableTypeInfo GetBrowsableType() => this;

    /// <summary>
    /// Explicit implementation with no icon, so it is reachable only through an IBrowsableTypeInfo
    /// reference.
    /// </summary>
    ImageResource IBrowsableTypeInfo.GetIcon() => null;

    /// <inheritdoc />
    public MultiLanguageString GetLocalizedAttributeName(string attributeName)
    {
      // The attribute name is passed back unchanged through the implicit conversion to
      // MultiLanguageString; no localization lookup takes place.
      return attributeName;
    }

    /// <inheritdoc />
    public MultiLanguageString GetLocalizedTypeName(bool plural)
    {
      // The plural flag is ignored, so the singular and plural requests get the same resource
      // string.
      return new MultiLanguageString(StringResources.Pnv.Default_SystemTestcaseName);
    }

    /// <inheritdoc />
    public string GetNameOfNameAttribute() => "Name";

    /// <inheritdoc />
    public IBrowsableCollection GetRelatedObjects(string[] relationNames,
                                                  IBrowsingFilter filter,
                                                  IBrowsingSorter sorter,
                                                  string[] preloadAttributes,
                                                  BrowsableCollectionBehavior collectionBehavior)
    {
      if (relationNames == null)
      {
        throw new ArgumentNullException(nameof(relationNames));
      }
      // Filter, sorter and the requested collectionBehavior are all ignored; the result is always
      // an empty collection that sorts by browsable order.
      return new BrowsableCollection(BrowsableCollectionBehavior.SortByBrowsableOrder);
    }

    /// <inheritdoc />
    public object GetService(Type serviceType)
    {
      if (typeof(IPropertyContainer) == serviceType)
      {
        // Property requests go to the wrapped browsable rather than to this object.
        return m_TestcaseBrowsable.GetService<IPropertyContainer>();
      }
      
      return typeof(IBrowsable) == serviceType ? this : null;
    }
    #endregion
  }
}
