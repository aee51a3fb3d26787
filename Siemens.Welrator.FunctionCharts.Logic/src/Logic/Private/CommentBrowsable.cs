/*
 * Presents the comment text of a core object as a browsable property container. The constructor
 * gets an inner text browsable from the object's ITextBrowsableFactory service, and equality,
 * hashing, several services and most relations are forwarded to it. GetNames lists a reference
 * name, a category and one text property per culture from the culture manager, each named with the
 * text prefix plus the culture's LCID; CreateAdapter parses such names back into adapters. The
 * owning domain object is looked up on first use and cached, and ToString, IsDeleted, the Parent
 * relation and every comment adapter go through it.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class CommentBrowsable : PropertyContainerBase, IServiceProvider, IBrowsable, IWorkingContextProvider
  {
    /// <summary>
    /// These three names link GetNames to CreateAdapter; a name returned by one must be matched by
    /// the other.
    /// </summary>
    private const String ReferenceAdapter = "ReferenceName";
    private const String CategoryAdapter = "Siemens.Automation.ObjectFrame.ICoreText.Category";
    private const String TextAdapterPrefix = "Siemens.Automation.ObjectFrame.ICoreText.";


    public CommentBrowsable(ICoreObject referenceObject, AttributeSetId attributeSetId,
                            String attributeName, String[] hierarchyLayers)
    {
      ITextBrowsableFactory service = (ITextBrowsableFactory)referenceObject.GetCoreService(typeof(ITextBrowsableFactory));
      m_CoreBrowsable = service.CreateTextBrowsable(referenceObject, attributeSetId, attributeName, hierarchyLayers);
      m_ReferenceObject = referenceObject;
      m_AttributeSetId = attributeSetId;
      m_AttributeName = attributeName;
      m_HierarchyLayers = hierarchyLayers;
    }


    public override String ToString()
    {
      return String.Format("CommentBrowsable({0})", Owner);
    }


    /// <summary>
    /// Two instances are equal when their inner browsables are equal, even if they were built with
    /// different arguments.
    /// </summary>
    public override Boolean Equals(Object obj)
    {
      CommentBrowsable comment = (obj as CommentBrowsable);
      return (comment != null && Object.Equals(comment.m_CoreBrowsable, m_CoreBrowsable));
    }


    public override Int32 GetHashCode()
    {
      return m_CoreBrowsable.GetHashCode();
    }


    public override IWorkingContext WorkingContext
    {
      get { return Common.Tools.GetWorkingContext(m_ReferenceObject); }
    }


    /// <summary>
    /// Without a culture manager only the reference and category names are returned. A culture with
    /// LCID 1033 yields the prefix followed by "1033", formatted invariantly so CreateAdapter can
    /// parse it.
    /// </summary>
    protected override IEnumerable<String> GetNames()
    {
      List<String> names = new List<String>();
      names.Add(ReferenceAdapter);
      names.Add(CategoryAdapter);

      ICultureManager cultureManager = Common.Tools.GetService<ICultureManager>(m_ReferenceObject.Context.EnvironmentRootObject);
      if (cultureManager != null)
      {
        foreach (CultureInfo culture in cultureManager.GetUsedCultures())
          names.Add(TextAdapterPrefix + culture.LCID.ToString(CultureInfo.InvariantCulture));
      }
      return names;
    }


    /// <summary>
    /// Returns null for any name it does not recognise, including a text name whose number cannot
    /// be parsed or does not map to a culture.
    /// </summary>
    protected override IPropertyAdapter CreateAdapter(String name)
    {
      switch (name)
      {
        case ReferenceAdapter:
          return new PropertyAdapterMultiString(ReferenceAdapter, this, new MultiLanguageString("Comment", typeof(DomainAttribute)));

        case CategoryAdapter:
          CoreTextAttribute coreTextAttribute = Common.Tools.GetService<CoreTextAttribute>(m_CoreBrowsable);
          // The category is read from the CoreTextAttribute service of the inner browsable for the
          // reference object, and exposed as a constant value.
          return new Common.PropertyAdapterConstant(CategoryAdapter, this, typeof(ICoreObject), coreTextAttribute.GetCategory(m_ReferenceObject));

        default:
          if (name != null && name.StartsWith(TextAdapterPrefix))
          {
            Int32 lcid;
            // NumberStyles.None rejects signs and whitespace: a suffix "1033" parses, while "-1"
            // or " 12" fail and fall through to null.
            if (Int32.TryParse(name.Substring(TextAdapterPrefix.Length), NumberStyles.None,
                               CultureInfo.InvariantCulture, out lcid))
            {
              try
              {
                // An LCID with no known culture throws CultureNotFoundException, which is caught
                // so the adapter is simply not created.
                CultureInfo culture = CultureInfo.GetCultureInfo(lcid);
                // The adapter gets the owning domain object rather than this container, which
                // triggers the lazy owner lookup.
                return new PropertyAdapterComment(name, Owner, culture, "UndoIdChangeTo");
              }
              catch (CultureNotFoundException)
              { }
            }
          }
          return null;
      }
    }


    /// <summary>
    /// Answers the container and working context services itself, forwards five core-object related
    /// types to the inner browsable, and returns null for every other type.
    /// </summary>
    public Object GetService(Type serviceType)
    {
      if (serviceType == typeof(IPropertyContainer))
        return this;

      if (serviceType == typeof(IWorkingContextProvider))
        return this;

      // Forward CoreObject services (supported by CoreBrowsable)
      if (serviceType == typeof(CoreTextAttribute))
        return ((IServiceProvider)m_CoreBrowsable).GetService(serviceType);

      if (serviceType == typeof(IStrongCommonObjectIdSupport))
        return ((IServiceProvider)m_CoreBrowsable).GetService(serviceType);

      if (serviceType == typeof(ICoreObject))
        return ((IServiceProvider)m_CoreBrowsable).GetService(serviceType);

      if (serviceType == typeof(ICoreContext))
        return ((IServiceProvider)m_CoreBrowsable).GetService(serviceType);

      if (serviceType == typeof(ITransparentTextProxy))
        return ((IServiceProvider)m_CoreBrowsable).GetService(serviceType);

      return null;
    }


    public Boolean IsLink
    {
      get { return false; }
    }


    public Boolean IsDeleted
    {
      get { return Owner.IsDeleted; }
    }


    public Boolean SupportsMultiRelationQuery
    {
      get { return false; }
    }


    /// <summary>
    /// The type info is built on first call and reused afterwards; it derives from the text
    /// browsable type and names the reference adapter as its display property.
    /// </summary>
    public IBrowsableTypeInfo GetBrowsableType()
    {
      if (m_BrowsableTypeInfo == null)
      {
        var baseTypeInfo = new Common.CommonBrowsableTypeInfo(null, null, "Siemens.Automation.ObjectFrame.TextBrowsable");
        m_BrowsableTypeInfo = new Common.CommonBrowsableTypeInfo(null, new IBrowsableTypeInfo[] { baseTypeInfo },
                                                                 null, null, null, null,
                                                                 ReferenceAdapter,
                                                                 "Siemens.Welrator.FunctionCharts.Comment");
      }
      return m_BrowsableTypeInfo;
    }


    public IBrowsableCollection GetRelatedObjects(String[] relationNames, IBrowsingFilter filter,
                                                  IBrowsingSorter sorter, String[] preloadAttributes,
                                                  BrowsableCollectionBehavior collectionBehavior)
    {
      // Only the first relation name is checked: "Parent" yields a collection holding the owner,
      // any other list goes unchanged to the inner browsable.
      String relationName = relationNames[0];
      if (relationName == "Parent")
        return Common.BrowsableHelper.MakeCollection(Owner, collectionBehavior, filter, sorter);

      return m_CoreBrowsable.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
    }


    /// <summary>
    /// Looks up the comment's element in the micro context by attribute set, name and hierarchy
    /// layers and maps its object; when no element is found it maps the reference object and
    /// resolves its link target instead. The result is cached, so later calls do no lookup.
    /// </summary>
    private DomainObject Owner
    {
      get
      {
        if (m_Owner == null)
        {
          IMicroContext context = Common.Tools.LoadMicroContext(Common.Tools.GetWorkingContext(m_ReferenceObject));
          IMicroObjectElementInfo elementInfo = context.LookupInstanceElement(m_ReferenceObject, m_AttributeSetId,
                                                                              m_AttributeName, m_HierarchyLayers);
          if (elementInfo != null)
          {
            m_Owner = DomainFactory.Map<DomainObject>(elementInfo.Object, true);
          }
          else
          {
            m_Owner = DomainFactory.Map<DomainObject>(m_ReferenceObject, true);
            m_Owner = m_Owner.ResolveLinkTarget(m_Owner, -2);
          }
        }
        return m_Owner;
      }
    }


    /// <summary>
    /// Created by the factory service in the constructor and used for equality, hashing and
    /// forwarded services.
    /// </summary>
    private readonly IBrowsable m_CoreBrowsable;
    private readonly ICoreObject m_ReferenceObject;
    private readonly AttributeSetId m_AttributeSetId;
    private readonly String m_AttributeName;
    private readonly String[] m_HierarchyLayers;

    private IBrowsableTypeInfo m_BrowsableTypeInfo;
    private DomainObject m_Owner;
  }
}
