/*
 * Models an executor node that hangs under a system test folder; the constructor checks the folder
 * by its type name. The node links back to that folder through the SystemTestcaseExecutorParent
 * relation and hands out an empty property container. For ICommonObjectIdSupport it names the
 * command dispatcher's type as the resolver and writes an id built from the given object. The node
 * does not own a working context: both the IWorkingContextProvider service and the WorkingContext
 * property are taken from the parent folder, and the property caches the context on its first
 * read. All interface members are explicit, so callers must go through the interfaces or
 * GetService.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.SystemTest.Openness.Constants;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Browsables
{
  internal class SystemTestcaseExecutor :IBrowsable,
                                         IBrowsableTypeInfo,
                                         IServiceProvider,
                                         ICommonObjectIdSupport,
                                        IWorkingContextProvider
    {
    /// <summary>
    /// An empty container that nothing here fills; it exists so that an IPropertyContainer request
    /// gets a non-null answer.
    /// </summary>
    private readonly IPropertyContainer m_PropertyContainer;
    private readonly IBrowsable m_ParentBrowsable;
    /// <summary>
    /// Filled on the first read of WorkingContext and reused afterwards; nothing here resets it.
    /// </summary>
    private IWorkingContext m_WorkingContext;

      #region Constructor

      internal SystemTestcaseExecutor(IBrowsable parentBrowsable)
    {
      if (parentBrowsable == null)
      {
        throw new ArgumentNullException(nameof(parentBrowsable));
      }

      // Any other parent type name fails fast with an ArgumentException, so this node can only be
      // created under a system test folder.
      if (parentBrowsable.GetBrowsableType().TypeName != "Siemens.Welrator.Testsuite.SystemTestVirtualFolder")
      {
        throw new ArgumentException("parentBrowsable is not of type SystemTest folder.");
      }

      m_ParentBrowsable = parentBrowsable;

      // Initialized property container with empty collection.
      // Property container is mandatory, because this class's parent's parent is project folder, 
      // and project folder will call below method while invoking GetChildren().
      // i.e. CachingService.RegisterCommonObjectProvider();
      m_PropertyContainer = new BasePropertyContainer(new List<IPropertyAdapter>());
    }
    #endregion

    #region Implement IBrowsable
    bool IBrowsable.IsLink
    {
      get { return false; }
    }

    bool IBrowsable.IsDeleted
    {
      get { return false; }
    }

    bool IBrowsable.SupportsMultiRelationQuery
    {
      get { return false; }
    }

    IBrowsableTypeInfo IBrowsable.GetBrowsableType()
    {
      return this;
    }

    IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
                                                IBrowsingSorter sorter,
                                                string[] preloadAttributes,
                                                BrowsableCollectionBehavior collectionBehavior)
    {
      if (relationNames == null)
      {
        throw new ArgumentNullException(nameof(relationNames));
      }

      // Unlike the fixed behavior of the test case wrapper, the collection here uses the behavior
      // the caller asked for.
      var collection = new BrowsableCollection(collectionBehavior);

      // Only the first relation name is checked, and names after it are ignored; an empty array
      // makes this index throw.
      if (relationNames[0] == RelationNames.SystemTestcaseExecutorParent)
      {
        // The parent folder is the only related object; any other first name gives an empty
        // collection.
        collection.Add(m_ParentBrowsable);
      }
      return collection;
    }
    #endregion

    #region Implement IBrowsableTypeInfo
    string IBrowsableTypeInfo.TypeName
    {
      get { return "Openness.SystemTest.SystemTestcaseExecutor"; }
    }

    MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
    {
      // The localized type name is empty whether or not the plural form is requested.
      return new MultiLanguageString(string.Empty);
    }

    IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
    {
      return Array.Empty<IBrowsableTypeInfo>();
    }

    string IBrowsableTypeInfo.GetNameOfNameAttribute()
    {
      // The name attribute is reported as "SystemTestcaseExecutor", matching the relation name
      // that points at this node.
      return "SystemTestcaseExecutor";
    }

    MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
    {
      return attributeName;
    }

    ImageResource IBrowsableTypeInfo.GetIcon()
    {
      return null;
    }
    #endregion

    #region Implement IServiceProvider
    object IServiceProvider.GetService(Type serviceType)
    {
      if (typeof(IPropertyContainer) == serviceType)
      {
        return m_PropertyContainer;
      }

      if (typeof(IBrowsable) == serviceType)
      {
        return this;
      }

      if (typeof(ICommonObjectIdSupport) == serviceType)
      {
        return this;
      }

      if (typeof(IWorkingContextProvider) == serviceType)
      {
        // The parent folder answers this, so the caller receives the folder's provider and not
        // this object.
        return m_ParentBrowsable.GetService<IWorkingContextProvider>();
      }
      return null;
    }

    #endregion

    #region Implement ICommonObjectIdSupport
    /// <summary>
    /// The resolver id is the full type name of the command dispatcher, which ties the ids written
    /// here to that dispatcher.
    /// </summary>
    string ICommonObjectIdSupport.ResolverDlcId => OnResolverId();

    protected string OnResolverId()
    {
      return typeof(CommandHandler.OpennessCommandDispatcher).FullName;
    }

    object ICommonObjectIdSupport.WriteId(object commonObject, CommonObjectIdFormat format,
                                          ICommonObjectIdWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException(nameof(writer));
      }
      return OnWriteId(commonObject, format, writer);
    }

    protected object OnWriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
    {
      // The id is written with plain string concatenation; for example, the object "Job1" gives
      // "Job1Testcase.SystemTestcaseExecutor", and a null object gives
      // "Testcase.SystemTestcaseExecutor". The method always returns null.
      writer.WriteString(commonObject + "Testcase" + ".SystemTestcaseExecutor");
      return null;
    }
    #endregion
    IWorkingContext IWorkingContextProvider.WorkingContext
    {
      get
      {
        // The lookup runs only once; later reads return the cached context even if the parent's
        // context changes.
        if (m_WorkingContext == null)
        {
          // This cast throws InvalidCastException if the parent is not an IServiceProvider, and a
          // null service from the parent makes the next line throw NullReferenceException.
          var wcp = (IServiceProvider)m_ParentBrowsable;
          m_WorkingContext = ((IWorkingContextProvider)wcp.GetService(typeof(IWorkingContextProvider))).WorkingContext;
        }
        return m_WorkingContext;
      }
    }
  }
}
