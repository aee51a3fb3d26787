namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables
{
    using System;
    using Base.BL.DomainLogic.Internal;
    using Automation.Basics;
    using Automation.Basics.Browsing;
    using Automation.Basics.DataBinding;
    using Automation.Basics.Extensions;
    using Automation.CommonServices.ClipboardService;
    using Automation.CommonServices.CommonObjectIdService.Provider;
    using AppManagement;
    using BrowsableSupport;
    using ClipboardSupport;
    using NotificationHandlers;
    using Siemens.Welrator.Testsuite.Common.Resources.Resources;
    using SystemTest.Common;
    using Utility;
    using Base.UIL.Component.Browsable;
    using BL.Interfaces;

    using SystemTest.Common.StringResources;

    /// <summary>
    /// System Testcase Browsable that is added to Testsuite collection
    /// </summary>
    internal class SystemTestcase : IBrowsable, IBrowsableTypeInfo, IObjectScopeProvider, IServiceProvider
    {
        /// <summary>
        /// Parent browsable Information reference
        /// </summary>
        private readonly ParentBrowsable m_ParentInformation;

        /// <summary>
        /// Session info reference
        /// </summary>
        private readonly ISessionInformation m_Session;

        /// <summary>
        /// Testcase DO reference
        /// </summary>
        private readonly ISystemTestcaseDO m_TestcaseDO;

        /// <summary>
        /// Property container reference
        /// </summary>
        private readonly IPropertyContainer m_Container;

        /// <summary>
        /// Represents Common object id support 
        /// </summary>
        private ICommonObjectIdSupport m_CommonObjectIdSupport;

        /// <summary>
        /// Represents Clipboard support
        /// </summary>
        private SystemTestcaseClipboadSupport m_ClipboadSupport;

        /// <summary>
        /// Flag to set Dispose status
        /// </summary>
        private bool m_IsDisposed;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTestcase"/> class.
        /// </summary>
        /// <param name="testcaseDo">Testcase DO Reference</param>
        /// <param name="parentBrowsable">Parent browsable reference</param>
        public SystemTestcase(ISystemTestcaseDO testcaseDo, IBrowsable parentBrowsable)
        {
            if (testcaseDo == null)
            {
                throw new ArgumentNullException(nameof(testcaseDo));
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }

            TestcaseBrowsableUtility testcaseUtility = new TestcaseBrowsableUtility();

            // validate browsable type
            string isInvalid = testcaseUtility.ValidateBrowsableType(parentBrowsable);
            // The validator returns an error message, and a null or empty message means the parent
            // type is accepted.
            if (!string.IsNullOrEmpty(isInvalid))
            {
                throw new ArgumentException(isInvalid);
            }

            // get Session info
            IWorkingContext workingContext = parentBrowsable.GetService<IWorkingContextProvider>().WorkingContext;
            // The session comes from the parent's working context, so it must exist before the
            // container and change handler below use it.
            this.m_Session = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingContext);

            this.m_TestcaseDO = testcaseDo;

            this.m_ParentInformation = new ParentBrowsable(parentBrowsable);
            // The container receives this browsable, so it is built after the session and parent
            // information are set.
            this.m_Container = new SystemTestcaseContainer(testcaseDo, this, this.m_Session).Container;

            this.m_IsDisposed = false;

            // start notification handling
            SystemTestChangeHandler systemTestChangeHandler = new SystemTestChangeHandler(this, this.m_Session);
        }

        #endregion

        #region Implementation of IBrowsable

        /// <summary>
        /// Returns the browsable type of the browsable
        /// Presenter can cache the returned type. A call to this method should not return different type infos.
        /// </summary>
        /// <returns>Browsable type.</returns>
        public IBrowsableTypeInfo GetBrowsableType()
        {
            // The browsable is its own type info and always returns the same object, which
            // presenters may cache.
            return this;
        }

        /// <summary>
        /// Returns related browsables on demand (e.g. a call to backend) that match attribute selections.
        /// The maximum number of expected related objects is returned by the Call
        /// IBrowsableType.RelationInformations.
        /// </summary>
        /// <param name="relationNames">
        /// The relation names that describe which browsables should be returned.
        /// The names are defined within each BrowsableTypeInfo.RelationInformations collection.
        /// </param>
        ///
        /// <param name="filter">An optional filter to reduce the amount of returned items.</param>
        ///
        /// <param name="sorter">
        /// A sorter that can be used to sort all returned items. If this parameter is null, data is returned in a
        /// suitable order for the implementation.
        /// </param>
        ///
        /// <param name="preloadAttributes">
        /// IAttribute names that should be preloaded for the related browsables.
        /// This may help to reduce server side lookups in subsequent calls.
        /// null if no attributes should be preloaded.
        /// </param>
        ///
        /// <param name="collectionBehavior">
        /// Defines how the underlying navigator persistently caches the returned collection.
        /// </param>
        ///
        /// <returns>Enumerable of related browsables.</returns>
        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // At least one relation name is required, because only the first entry is inspected.
            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }

            // Any relation other than the reverse relation yields an empty, non-persistent
            // collection.
            if (relationNames[0] != "ReverseFromSystemTestcase")
            {
                return new BrowsableCollection(BrowsableCollectionBehavior.NotPersistent);
            }

            // build IBrowsableCollection
            BrowsableCollection parentBrowsableCollection = new BrowsableCollection(BrowsableCollectionBehavior.NotPersistent)
            {
                this.m_ParentInformation.Parent
            };

            // Holds only the parent. The parent is added as null if it is not an IBrowsable.
            return parentBrowsableCollection;
        }

        /// <summary>
        /// Gets a value indicating whether indicates wether current instance is of type IBrowsableLink
        /// </summary>
        public bool IsLink
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the browsable is marked as deleted.
        /// </summary>
        public bool IsDeleted
        {
            // Deleted means disposed. The clipboard handler relies on this to drop testcases that
            // are no longer valid.
            get { return this.m_IsDisposed; }
        }

        ///<summary>
        /// Gets a value indicating whether the browser should use IBrowsable.GetRelatedObjects() for multirelation queries.
        /// If MultiRelationQueries are not supported by the browsable all necessary calls to GetRelatedObjects() will be splitted
        /// into single relation calls.
        /// </summary>
        public bool SupportsMultiRelationQuery
        {
            get { return false; }
        }

        #endregion

        #region Implementation of IBrowsableTypeInfo

        /// <summary>
        /// Gets all base types (not recursive) of this type.
        /// </summary>
        /// <returns>Collection of base types.</returns>
        public IBrowsableTypeInfo[] GetBaseTypes()
        {
            // No base types, so type checks elsewhere compare TypeName directly.
            return new IBrowsableTypeInfo[0];
        }

        /// <summary>
        /// Returns the name of the attribute that is used to name the object.
        /// </summary>
        /// <returns>The name of the object naming attribute.</returns>
        public string GetNameOfNameAttribute()
        {
            return "Name";
        }

        /// <summary>
        /// Gets the localized name of this type.
        /// </summary>
        /// <param name="plural">If set to true, the the returned string refers to the plural form.</param>
        /// <returns>The localized name of this type.</returns>
        public MultiLanguageString GetLocalizedTypeName(bool plural)
        {
            return new MultiLanguageString(Pnv.Default_SystemTestcaseName);
        }

        /// <summary>
        /// Gets a localized name for an attribute. This method might return the attribute name if not extra localized name was defined.
        /// </summary>
        /// <param name="attributeName">The directly visible name of the attribute.</param>
        /// <returns>The localized name of the attribute.</returns>
        public MultiLanguageString GetLocalizedAttributeName(string attributeName)
        {
            // Attribute names are returned unlocalized.
            return attributeName;
        }

        /// <summary>
        /// Gets the icon for this type. The icon has three different sizes.
        /// It is recommended to put the three versions of the icon in a single ImageResource.
        /// </summary>
        /// <returns>The icon of the type.</returns>
        public ImageResource GetIcon()
        {
            return Icon();
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        public string TypeName
        {
            // Must stay equal to the strings compared in the clipboard support and its Type
            // property, or paste checks stop recognising testcases.
            get { return "SystemTest.Browsable.SystemTestcase"; }
        }

        #endregion


        #region Implementation of IObjectScopeProvider

        /// <summary>
        /// Gets a value indicating whether the returned ObjectScope acts as scope root
        /// or if the objects scope shall be merged with the parent scope.
        /// </summary>
        public bool IsScopeRoot
        {
            // Never a scope root, so ScopePath always equals the parent's path.
            get { return false; }
        }

        /// <summary>
        /// Gets a value that can be used to walk up the scope hierarchy.
        /// </summary>
        public ObjectScope Scope
        {
            get
            {
                var parentObj = this.m_ParentInformation.Parent;
                // The scope is taken from the parent, not from this testcase.
                return ObjectScope.FromObject(parentObj);
            }
        }

        /// <summary>
        /// Gets the get filter path.
        /// </summary>
        public ObjectScopePath ScopePath
        {
            get
            {
                // Get path from parent object
                ObjectScopePath path = ObjectScopePath.FromObject(this.m_ParentInformation.Parent) ?? new ObjectScopePath();

                // Goes through the interface so the same scope-root rule applies as for any
                // provider.
                IObjectScopeProvider scopeProvider = this;

                // If current instance is valid scope provider, append scope.
                if (scopeProvider.IsScopeRoot)
                {
                    // Not reached while IsScopeRoot returns false.
                    path.Add(scopeProvider.Scope);
                }

                return path;
            }
        }

        #endregion

        #region Implementation of IServiceProvider
        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// If switch case is not met return null
        /// else Returns a service object of the specified type.
        /// </returns>
        public object GetService(Type serviceType)
        {
            // Unlisted service types return null, so callers of GetService must handle a missing
            // service.
            if (serviceType == typeof(IBrowsable))
            {
                return this;
            }

            if (serviceType == typeof(ParentBrowsable))
            {
                return this.m_ParentInformation;
            }

            if (serviceType == typeof(IDomainObject) || serviceType == typeof(ISystemTestcaseDO))
            {
                return this.m_TestcaseDO;
            }
            
            if (serviceType == typeof(IObjectScopeProvider))
            {
                return this;
            }

            if (serviceType == typeof(IPropertyContainer))
            {
                return this.m_Container;
            }

            if (serviceType == typeof(IWorkingContextProvider))
            {
                return this.m_Session.WorkingContextProvider;
            }

            if (serviceType == typeof(IWorkingContext))
            {
                // Prefers the view working context and falls back to the session's default one
                // when no view context is set.
                return this.m_Session.ViewWorkingContext ?? this.m_Session.WorkingContextProvider.WorkingContext;
            }

            if (typeof(ICommonObjectIdSupport) == serviceType)
            {
                // Created on first request and reused afterwards.
                return this.m_CommonObjectIdSupport ?? (this.m_CommonObjectIdSupport = new SystemTestcaseBrowsableIdSupport());
            }

            if (typeof(IClipboardSource) == serviceType || typeof(IClipboardTarget) == serviceType)
            {
                // One instance serves both source and target. The count stored by DoPasteUpdateUI
                // must be seen by DoPasteExecute on the same object, and this cached instance
                // provides that.
                return this.m_ClipboadSupport ?? (this.m_ClipboadSupport = new SystemTestcaseClipboadSupport(this, this.m_Session));
            }
            
            return null;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Used to mark the browsable as deleted
        /// </summary>
        internal void Dispose()
        {
            // The flag is set before the event is raised, so handlers already see IsDeleted as
            // true.
            this.m_IsDisposed = true;
            this.OnDeletion();
        }

        #endregion
        /// <summary>
        /// This method gets the icon of the system testcase browsable
        /// </summary>
        /// <returns>Type Image resource</returns>
        private ImageResource Icon()
        {
            return new ImageResource(typeof(IconResources), "ICO_SystemTest");
        }

        #region events

        /// <summary>
        /// Event raised when the browsable is marked as deleted
        /// </summary>
        public event OnDeletion OnDeleted;

        protected virtual void OnDeletion()
        {
            // Nothing happens when no handler is subscribed.
            this.OnDeleted?.Invoke();
        }
        #endregion
    }
}
