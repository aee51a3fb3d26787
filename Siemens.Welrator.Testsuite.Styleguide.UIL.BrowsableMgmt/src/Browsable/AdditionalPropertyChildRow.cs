/*
 * A read-only child row that sits below an additional-property browsable. It holds a property
 * container built from the given adapters and a ParentBrowsable wrapper around that additional
 * property. It serves as its own browsable type info. Its services come partly from the session
 * found through the parent's working context and partly from the parent's additional-property
 * domain object. It has one navigable relation, "ParentAdditionalProperty", which leads back to
 * the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
  internal class AdditionalPropertyChildRow : Siemens.Automation.Basics.Browsing.IBrowsable, IBrowsableTypeInfo, IServiceProvider
  {
    private readonly ParentBrowsable m_ParentBrowsable;
    private readonly IPropertyContainer m_Container;

    /// <summary>
    /// IsLink, IsDeleted and SupportsMultiRelationQuery are never assigned, so they always read
    /// false.
    /// </summary>
    public bool IsLink { get; }

    public bool IsDeleted { get; }

    public bool SupportsMultiRelationQuery { get; }

    public AdditionalPropertyChildRow(IBrowsable additionalPropertyBrowsable, IEnumerable<IPropertyAdapter> propertyAdapters)
    {
      m_Container = new BasePropertyContainer(propertyAdapters);
      m_ParentBrowsable = new ParentBrowsable(additionalPropertyBrowsable);
    }

    public IBrowsableTypeInfo GetBrowsableType() => this;

    public IBrowsableCollection GetRelatedObjects(
      string[] relationNames,
      IBrowsingFilter filter,
      IBrowsingSorter sorter,
      string[] preloadAttributes,
      BrowsableCollectionBehavior collectionBehavior)
    {
      if (relationNames == null)
        throw new ArgumentNullException(nameof (relationNames));
      // Only the first relation name is checked, and an empty array throws
      // IndexOutOfRangeException. Any other name gives an empty read-only collection.
      if (relationNames[0] != "ParentAdditionalProperty")
        return new BrowsableCollection(BrowsableCollectionBehavior.ReadOnly);
      return new BrowsableCollection(BrowsableCollectionBehavior.ReadOnly) {
        this.m_ParentBrowsable.Parent
      };
    }

    string IBrowsableTypeInfo.TypeName => "Styleguide.Browsable.AdditionalPropertyAttribute";

    MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
    {
      // The localized type name is the Default_Rule resource whatever the value of plural.
      return MultiLingualStringUtility.ConvertToMultiLanguageString(EditorResource.Default_Rule, (List<string>) null, (Type) null);
    }

    IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes() => Array.Empty<IBrowsableTypeInfo>();

    string IBrowsableTypeInfo.GetNameOfNameAttribute() => "Name";

    MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
    {
      // Attribute names are not localized. The raw name is converted as it is.
      return (MultiLanguageString) attributeName;
    }

    ImageResource IBrowsableTypeInfo.GetIcon()
    {
      return null;
    }

    object IServiceProvider.GetService(Type serviceType)
    {
      // The session lookup runs before the requested type is checked. So every request, even for
      // an unsupported type, needs a parent that exposes IWorkingContextProvider.
      SessionInformation sessionInstance = StyleguideManager.GetSessionInstance(this.m_ParentBrowsable.Parent.GetService<IWorkingContextProvider>().WorkingContext);
      if (typeof (IWorkingContextProvider) == serviceType)
        return sessionInstance.WorkingContextProvider;
      if (typeof (IWorkingContext) == serviceType)
        return sessionInstance.ViewWorkingContext;
      if (typeof (IPropertyContainer) == serviceType)
        return this.m_Container;
      if (typeof (IBrowsable) == serviceType)
        return this;
      if (typeof (ParentBrowsable) == serviceType)
        return this.m_ParentBrowsable;
      // The row has no domain object of its own. Both IDomainObject and IAdditionalPropertyDO
      // resolve to the parent's additional-property object.
      if (serviceType == typeof (IDomainObject) || serviceType == typeof (IAdditionalPropertyDO))
        return this.m_ParentBrowsable.Parent.GetService<IAdditionalPropertyDO>();
      return null;
    }
  }
}
