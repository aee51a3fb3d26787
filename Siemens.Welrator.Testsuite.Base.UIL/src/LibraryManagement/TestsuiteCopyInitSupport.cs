using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.Testsuite.Common.Resources;

namespace Siemens.Welrator.Testsuite.Base.UIL.LibraryManagement
{
    /// <summary>
    /// Class which gives initilizer data for testsuite elements.
    /// </summary>
    internal class TestsuiteCopyInitSupport : IDlc, IMasterCopyInitSupport
    {
        /// <summary>
        /// Library icons are always rendered at 16 × 16 pixels.
        /// </summary>
        private const int m_IconWidth = 16;
        private const int m_IconHeight = 16;
        private IIconService m_iconService;

        /// <summary>
        /// Loaded on first use and cached. If the loaded object is not an IIconService, null
        /// results and the load is tried again on the next access.
        /// </summary>
        public IIconService IconService => m_iconService ?? (m_iconService = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.IconService") as IIconService);

        /// <summary>
        /// Initializes instance copyinit data
        /// </summary>
        /// <param name="initializer">initializer</param>
        /// <param name="objects">objects</param>
        /// <param name="objectTypes">object types</param>
        /// <returns>true if implemented otherwise false</returns>
        public bool ProvideInitializerData(IMasterCopyInitializer initializer, ICollection<object> objects, ICollection<string> objectTypes)
        {
            if (initializer == null)
            {
                throw new ArgumentNullException(nameof(initializer));
            }

            // An empty collection also throws ArgumentNullException, not only null.
            if (objects == null || objects.Count == 0)
            {
                throw new ArgumentNullException(nameof(objects));
            }

            if (objectTypes == null || objectTypes.Count == 0)
            {
                throw new ArgumentNullException(nameof(objectTypes));
            }

            var supportedTypes = GetSupportedTypes(objectTypes);
            // Every type must be a testsuite type. For example, 3 types of which 2 match gives 2 <
            // 3, so false.
            if (supportedTypes.Count < objectTypes.Count)
            {
                return false;
            }

            var supportedObjects = GetSupportedObjects(objects);
            // Non-testsuite objects are dropped silently, unlike types. False results only when
            // none are left.
            if (supportedObjects.Count == 0)
            {
                return false;
            }

            // One object gets its own name and icon. Two or more get a combined multiple-copy name
            // and icon.
            return supportedObjects.Count == 1 ? InitializeMasterCopyOfSingleObject(initializer, supportedObjects[0]) : InitializeMasterCopyOfCollection(initializer, supportedObjects);
        }

        /// <summary>
        /// Method to get Supported types for testsuite element
        /// </summary>
        /// <param name="objectTypes">object types</param>
        /// <returns>testsuite element types</returns>
        private static IList<string> GetSupportedTypes(IEnumerable<string> objectTypes)
        {
            // Case-sensitive substring match, so any type name containing the model name counts.
            // Duplicates are kept and counted, and a null entry would throw.
            return objectTypes.Where(objectType => objectType.Contains("Siemens.Welrator.Testsuite.Model.TestsuiteData")).ToList();
        }

        /// <summary>
        /// Method to get Supported objects for testsuite element
        /// </summary>
        /// <param name="selectedObjects">selected objects</param>
        /// <returns>testsuite element browsables</returns>
        private static IList<IBrowsable> GetSupportedObjects(IEnumerable<object> selectedObjects)
        {
            var supportedObjs = new List<IBrowsable>();

            foreach (var selectedObject in selectedObjects)
            {
                // Same substring rule as for types. Null entries and non-IBrowsable objects fail
                // the pattern match and are skipped.
                if (selectedObject is IBrowsable browsable && browsable.GetBrowsableType().TypeName.Contains("Siemens.Welrator.Testsuite.Model.TestsuiteData"))
                    supportedObjs.Add(browsable);
            }

            return supportedObjs;
        }

        /// <summary>
        /// Initialize master copy of the testsuite element.
        /// </summary>
        /// <param name="initializer">The master copy initializer. Never <c>null</c>.</param>
        /// <param name="rulesetBrowsable">The testsuite element. Never <c>null</c>.</param>
        /// <returns><c>true</c> if the browsable is supported and
        /// the master copy is successfully initialized, <c>false</c> otherwise.</returns>
        private bool InitializeMasterCopyOfSingleObject(IMasterCopyInitializer initializer, IBrowsable rulesetBrowsable)
        {
            // The name is set even when the object has no subtype property.
            var name = GetLocalizedName(rulesetBrowsable);
            initializer.SetName(name);

            var subtypeAdapter = rulesetBrowsable.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Subtype"];

            if (subtypeAdapter != null)
            {
                // A null property value gives a null subtype string, which is passed on as is.
                initializer.SetSubType(subtypeAdapter.PropertyValue?.ToString());
                ImageResource icon = LibraryResourceHelper.GetIconBasedOnSubType(subtypeAdapter.PropertyValue?.ToString());
                // When no icon is found for the subtype, a null bitmap is set.
                initializer.SetBitmapImage(icon?.Bitmap(new Size(m_IconWidth, m_IconHeight)));
            }

            // True once the name is set, whether or not a subtype was found.
            return (true);
        }

        /// <summary>
        /// Initialize master copy of the objects.
        /// </summary>
        /// <param name="initializer">The master copy initializer. Never <c>null</c>.</param>
        /// <param name="browsables">objects</param>
        /// <returns><c>true</c> if the browsable is supported and
        /// the master copy is successfully initialized, <c>false</c> otherwise.</returns>
        private bool InitializeMasterCopyOfCollection(IMasterCopyInitializer initializer, IList<IBrowsable> browsables)
        {
            // Get Subtype
            var subtypeAdapter = browsables[0].GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Subtype"];

            // Only the first object's subtype is read and applied to the whole collection. For
            // example, 3 selected objects give a name built from that subtype and the count 3.
            if (subtypeAdapter != null)
            {
                var subType = subtypeAdapter.PropertyValue.ToString();
                // Constructing copy name `MultipleCopy{n} Ruleset(s)
                var copyName = LibraryResourceHelper.GetDisplayNameForMultpleCopy(subType, browsables.Count);

                // The name is formatted with the current culture.
                initializer.SetName(copyName.ToString(System.Globalization.CultureInfo.CurrentCulture));

                initializer.SetSubType(subType);

                var multipleCopyIcon = LibraryResourceHelper.GetMultipleCopyIcon(subType, IconService);

                initializer.SetBitmapImage(multipleCopyIcon.Bitmap(new Size(m_IconWidth, m_IconHeight)));
            }
            return (subtypeAdapter != null);
        }

        /// <summary>
        /// Get Localized Name of testsuite element.
        /// </summary>
        /// <param name="browsable">The testsuite element. Never <c>null</c>.</param>
        /// <returns>name</returns>
        private string GetLocalizedName(IBrowsable browsable)
        {
            // Fallback used when the name attribute is missing, not a string, or empty.
            string name = "Testsuite element";

            if (browsable != null)
            {
                IBrowsableTypeInfo objectBrowsableTypeInfo = browsable.GetBrowsableType();
                // The attribute holding the name is chosen by the browsable's type, not fixed.
                if (browsable.GetService<IPropertyContainer>()?[objectBrowsableTypeInfo.GetNameOfNameAttribute()]?.PropertyValue is string
                    rulesetName && !string.IsNullOrEmpty(rulesetName))
                {
                    name = rulesetName;
                }
            }
            return name;
        }

        #region IDlc Members

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return (true);
        }

        public void PostAttach()
        {
            OnPostAttach();
        }

        public void PreDetach()
        {
            OnPreDetach();
        }

        /// <summary>
        /// WorkingContext is cleared only after OnDetach, so an override can still use it there.
        /// </summary>
        public void Detach()
        {
            OnDetach();
            WorkingContext = null;
        }

        /// <summary>
        /// Returns whatever OnClone gives, and the default OnClone here returns null.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return OnClone(workingContext);
        }

        public PreDetachResults CanUnload
        {
            get
            {
                return OnCanUnload();
            }
        }

        public string ClassName
        {
            get
            {
                return OnGetClassName();
            }
        }

        public IWorkingContext WorkingContext { get; protected set; }

        #endregion IDlc Members

        #region DlcTemplatMethods

        /// <summary>
        /// DLC framework method; is called after Attaching is completed.
        /// </summary>
        /// <remarks>
        /// Default implementation does nothing, derived DLCs can overwrite this method to execute any post work.
        /// </remarks>
        protected virtual void OnPostAttach()
        {
        }

        /// <summary>
        /// DLC framework method; is called to detach this DLC.
        /// </summary>
        /// <remarks>
        /// Default implementation does nothing, derived DLCs can overwrite this method to execute any detach work.
        /// </remarks>
        protected virtual void OnDetach()
        {
        }

        /// <summary>
        /// DLC framework method; is called before detaching.
        /// </summary>
        /// <remarks>
        /// Default implementation does nothing, derived DLCs can overwrite this method to execute any pre detach work.
        /// </remarks>
        protected virtual void OnPreDetach()
        {
        }

        /// <summary>
        /// DLC framework method; returns whether this DLC can be unloaded.
        /// </summary>
        /// <remarks>
        /// Default implementation returns <see cref="PreDetachResults.ResultOk"/>, derived DLCs can overwrite
        /// this method to control the unloading process.
        /// </remarks>
        protected virtual PreDetachResults OnCanUnload()
        {
            return PreDetachResults.ResultOk;
        }

        /// <summary>
        /// DLC framework method; called to clone this DLC.
        /// </summary>
        /// <remarks>
        /// Default implementation returns <c>null</c>, derived DLCs
        /// must overwrite this method to attach the DLC to the given <see cref="IWorkingContext"/>
        /// properly.
        /// </remarks>
        /// <param name="workingContext">The working context to attach to.</param>
        /// <returns>A cloned instance of the DLC or <c>null</c> if the cloning failed.</returns>
        protected virtual IDlc OnClone(IWorkingContext workingContext)
        {
            return null;
        }

        /// <summary>
        /// DLC framework method; called to retrieve the class name of this DLC.
        /// </summary>
        /// <remarks>
        /// Default implementation returns the full name of the type of this instance, derived DLCs
        /// can overwrite this method to return a custom class name.
        /// </remarks>
        /// <returns>The class name of this DLC.</returns>
        protected virtual string OnGetClassName()
        {
            return GetType().FullName;
        }
        #endregion DlcTemplatMethods
    }
}
