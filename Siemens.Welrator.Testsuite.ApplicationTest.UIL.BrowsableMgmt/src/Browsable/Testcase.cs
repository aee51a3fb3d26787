namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable
{
    using System;
    using Automation.CommonServices.ClipboardService;
    using Common.Resources;
    using Siemens.Welrator.Testsuite.Common.Resources.Resources;
    using Automation.Basics;
    using Automation.Basics.Browsing;
    using Automation.Basics.DataBinding;
    using Automation.Basics.Extensions;
    using BL.DomainLogic.Internal;
    using Automation.CommonServices.CommonObjectIdService.Provider;
    using UIL.BrowsableMgmt.Browsable.BrowsableSupport;
    using ClipboardSupport;
    using Base.UIL.Component.Browsable;
    using AppManagement;

    /// <summary>
    /// Represents the browsable which is a presentation object of a Testcase.
    /// </summary>
    internal class Testcase : IBrowsable, IBrowsableTypeInfo, IServiceProvider  ,
          IObjectScopeProvider
    {
        #region Members
        /// <summary>
        /// Holds the m_ParentInformation information.
        /// </summary>
        private readonly ParentBrowsable m_ParentInformation;

        /// <summary>
        /// Holds the container information for the browsable.
        /// </summary>
        private readonly IPropertyContainer m_Container;

        /// <summary>
        /// Holds the Application ITestcaseDO object.
        /// </summary>
        private readonly ITestcaseDO m_TestcaseDO;

        /// <summary>
        /// Holds the Current session ISessionInformation information.
        /// </summary>
        private readonly ISessionInformation m_Session;

        /// <summary>
        /// Holds true if it still exists otherwise false.
        /// </summary>
        private bool m_IsAlive;

        ///<summary>
        /// Holds the m_CommonObjectIdSupport information
        ///</summary>
        private ICommonObjectIdSupport m_CommonObjectIdSupport;

        ///<summary>
        /// Holds the m_TestcaseClipboadSupport information
        ///</summary>
        private TestcaseClipboadSupport m_TestcaseClipboadSupport;

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the Testcase class.
        /// </summary>
        /// <param name="testcaseDo">Holds the Testcase object.</param>
        /// <param name="parentBrowsable">Holds the ParentBrowsable object.</param>
        internal Testcase(ITestcaseDO testcaseDo, IBrowsable parentBrowsable)
        {
            if (testcaseDo == null)
            {
                throw new ArgumentNullException(nameof(testcaseDo));
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }

            // The parent must be the test folder, matched by its exact type name. This runs before
            // any service lookup, so a wrong parent fails with ArgumentException before a session
            // is fetched.
            string returnResult = ValidateBrowsableParameters(parentBrowsable);
            if (!string.IsNullOrEmpty(returnResult))
            {
                throw new ArgumentException(returnResult);
            }

            // The session is looked up per working context, and that context comes from the
            // parent. A testcase therefore always shares its folder's session.
            var workingContext = parentBrowsable.GetService<IWorkingContextProvider>().WorkingContext;
            m_Session = ApplicationTestManager.GetSessionInstance(workingContext);
            m_TestcaseDO = testcaseDo;
            m_ParentInformation = new ParentBrowsable(parentBrowsable);

            // Passing this satisfies TestcaseContainer's check that its browsable's TypeName is
            // "ApplicationTest.Browsable.Testcase". m_Session and m_TestcaseDO must already be
            // set, because the container's validator and adapters use them.
            m_Container = new TestcaseContainer(testcaseDo, this, m_Session).Container;

            // Set only after every field is assigned. IsDeleted reports false only for a fully
            // built item.
            m_IsAlive = true;

            // The handler gets this browsable and the session. No field here keeps a reference to
            // it.
            new Notification.TestcaseAdapterEventHandler(this, m_Session);
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets a value indicating whether the object is a link.
        /// </summary>
        bool IBrowsable.IsLink => false;

        /// <summary>
        /// Gets a value indicating whether the object is deleted.
        /// </summary>
        bool IBrowsable.IsDeleted => !m_IsAlive;

        /// <summary>
        /// Gets a value indicating whether the object supports quering of multiple realtions at once.
        /// </summary>
        bool IBrowsable.SupportsMultiRelationQuery => false;
        #endregion
        #region Methods
        /// <summary>
        /// Gets the browsable type of this browsable (type that can be used by the browser to
        /// determine the behaviors that this browsable object has).
        /// </summary>
        /// <returns>Returns the value of the browsable.</returns>
        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        /// <summary>
        /// Gets the objects related to this browsable.
        /// </summary>
        /// <param name="relationNames">TestcaseObject passed as browsable.</param>
        /// <param name="filter">An optional browsing filter (can be null).</param>
        /// <param name="sorter">An optional browsing sorter (can be null).</param>
        /// <param name="preloadAttributes">Attributes to preload (can be null).</param>
        /// <param name="collectionBehavior">Specifies the behavior of the returned collection.</param>
        /// <returns>Returns the related browsable object.</returns>
        IBrowsableCollection IBrowsable.GetRelatedObjects(
            string[] relationNames,
            IBrowsingFilter filter,
            IBrowsingSorter sorter,
            string[] preloadAttributes,
            BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }

            IBrowsableCollection collection = new BrowsableCollection(
                BrowsableCollectionBehavior.Readonly);
            // Only the first relation name is checked, and an empty array throws
            // IndexOutOfRangeException. Any other name gives an empty read-only collection.
            if (relationNames[0] == "ReverseFromTestcase")
            {
                // The reverse relation leads back to the parent folder given to the constructor.
                collection.Add(m_ParentInformation.Parent);
            }

            return collection;
        }

        /// <summary>
        /// Gets the name of the browsable type.
        /// </summary>
        string IBrowsableTypeInfo.TypeName => "ApplicationTest.Browsable.Testcase";

        /// <summary>
        /// Gets the localized name of this browsable type.
        /// </summary>
        /// <param name="plural">True if the plural form is requested.</param>
        /// <returns>Returns the localized type name.</returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            // The plural flag is ignored, so singular and plural get the same text.
            return new MultiLanguageString(Pnv.Default_TestcaseName);
        }

        /// <summary>
        /// Gets an enumeration of base types for this browsable type.
        /// </summary>
        /// <returns>Empty array of BrowsableTypeInfo.</returns>
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return new IBrowsableTypeInfo[0];
        }

        /// <summary>
        /// Gets the name of the property of this browsable type that is presented as "Name" to the user.
        /// </summary>
        /// <returns>Returns the name of the browsable.</returns>
        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "Name";
        }

        /// <summary>
        /// Gets the localized name of an attribute of this browsable type.
        /// </summary>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <returns>Returns the string which is localized.</returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            // The attribute name itself is used as the display text, converted to
            // MultiLanguageString.
            return attributeName;
        }

        /// <summary>
        /// Gets the image resource (icon) of this browsable type.
        /// </summary>
        /// <returns>Returns the Bitmap that represents the icon of the browsable.</returns>
        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            return Icon();
        }

        /// <summary>
        /// Gets a value indicating whether this Browsable is the scope root.
        /// </summary>
        public bool IsScopeRoot => false;

        /// <summary>
        /// Gets the object scope.
        /// </summary>
        public ObjectScope Scope => ObjectScope.FromObject(m_ParentInformation.Parent);

        /// <summary>
        /// Gets the object scope path.
        /// </summary>
        public ObjectScopePath ScopePath
        {
            get
            {
                // A parent with no scope path starts an empty path instead of returning null.
                var path = ObjectScopePath.FromObject(m_ParentInformation.Parent) ??
                           new ObjectScopePath();

                IObjectScopeProvider provider = this;

                // IsScopeRoot is always false, so nothing is added and the path always equals the
                // parent's.
                if (provider.IsScopeRoot)
                {
                    path.Add(provider.Scope);
                }

                return path;
            }
        }

        /// <summary>
        /// This method retrieves the service of the specified type as requested.
        /// </summary>
        /// <param name="serviceType">Holds the Type of the Service.</param>
        /// <returns>Returns the required service.</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (typeof(IWorkingContextProvider) == serviceType)
            {
                return m_Session.WorkingContextProvider;
            }

            if (typeof(IWorkingContext) == serviceType)
            {
                // The view context takes precedence. The provider's context is used only when
                // ViewWorkingContext is null.
                return m_Session.ViewWorkingContext ??
                       m_Session.WorkingContextProvider.WorkingContext;
            }

            if (typeof(IPropertyContainer) == serviceType)
            {
                return m_Container;
            }

            // Both the base domain-object interface and ITestcaseDO give the same object.
            // TestcaseBrowsableIdSupport and the resolver find the id through IDomainObject.
            if (typeof(Base.BL.DomainLogic.Internal.IDomainObject) == serviceType ||
                typeof(ITestcaseDO) == serviceType)
            {
                return m_TestcaseDO;
            }

            if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }

            if (typeof(ParentBrowsable) == serviceType)
            {
                return m_ParentInformation;
            }

            if (typeof(IObjectScopeProvider) == serviceType)
            {
                return this;
            }

            if (serviceType == typeof(ICommonObjectIdSupport))
            {
                // Created on the first request and then reused for the life of this browsable.
                return m_CommonObjectIdSupport ?? (m_CommonObjectIdSupport = new
                    TestcaseBrowsableIdSupport());
            }

            if (serviceType == typeof(IClipboardSource) || serviceType == typeof(IClipboardTarget))
            {
                // One instance answers both source and target requests, so they share state.
                return m_TestcaseClipboadSupport ?? (m_TestcaseClipboadSupport = new
                    TestcaseClipboadSupport(this, m_Session));
            }            

            // Unknown service types give null rather than throwing.
            return null;
        }

        /// <summary>
        /// Gets the icon dimensions required by TestSuite.
        /// </summary>
        /// <returns>Returns the image resource for the icon.</returns>
        private ImageResource Icon()
        {
            return new ImageResource(typeof(IconResources), "ICO_ApplicationTest");
        }

        /// <summary>
        /// This method validates the parent browsable which is required by the browsable constructor.
        /// </summary>
        /// <param name="parentBrowsable">Holds the parent browsable object.</param>
        /// <returns>Returns string.empty if the parentBrowsable is valid otherwise the error message</returns>
        private string ValidateBrowsableParameters(IBrowsable parentBrowsable)
        {
            // This is an ordinal, case-sensitive comparison of the full type name.
            if (parentBrowsable.GetBrowsableType().TypeName !=
                "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder")
            {
                return
                    "Parent browsable is not of Type: Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder";
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets a flag to mark the Browsable in Collection as deleted when corresponding ITestcaseDO object 
        /// is deleted from DO Tree        
        /// </summary>
        internal void Dispose()
        {
            // The flag is cleared before the event fires, so subscribers already see IsDeleted as
            // true.
            m_IsAlive = false;
            OnDeletion();
        }
        #endregion
        #region Events
        ///<summary>
        /// Raised when this Browsable is deleted.
        ///</summary>
        public event OnDeletion OnDeleted;
        /// <summary>
        /// Fires the event OnDeleted on deletion of TestcaseBrowsable
        /// </summary>
        protected virtual void OnDeletion()
        {
            // With no subscribers this does nothing.
            OnDeleted?.Invoke();
        }
        #endregion
    }
}
