using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Logic.Common {
    /// <summary>
    /// Provides an auto completion solution that wraps a string expression.
    /// </summary>
    /// <remarks>
    /// Use an instance of this class in the solutions array of a 
    /// <see cref="Siemens.Automation.Basics.DataBinding.AutoCompleteSourceDescription"/> to 
    /// provide an auto completion without a rich object provider.
    /// The class supports all necessary interfaces to display a solution together with a 
    /// user-supplied name (the correspondent is typically passed to the constructor).
    /// For more advanced or specialised support, implement the 
    /// <see cref="Siemens.Automation.Basics.DataBinding.IAutoCompleteSolution"/> interface from 
    /// scratch.
    /// </remarks>
    public sealed class AutoCompletionSolution : IAutoCompleteSolution, IBrowsable, IBrowsableTypeInfo, IServiceProvider, IPropertyContainer, IPropertyAdapter {
        #region Construction and destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionSolution"/> class.
        /// </summary>
        /// <param name="fullName">The solution's name or expression.</param>
        /// <param name="isIntermediate">
        /// Whether or not to treat the solution as an intermediate one, as a 
        /// <see cref="bool"/> value.
        /// </param>
        public AutoCompletionSolution(string fullName, bool isIntermediate) {
            // Both values are stored as given and never change afterwards. A null full name is not
            // rejected, so Solution and PropertyValue would then return null.
            m_FullName = fullName;
            m_IsIntermediate = isIntermediate;
        }
        #endregion


        #region Data members and accessors
        /// <summary>
        /// Gets a property container that offers the displayed name of the solution by means of a 
        /// <see cref="System.String"/> valued <i>Name</i> property.
        /// </summary>
        public IPropertyContainer DisplayData {
            // The instance acts as its own property container, so the display data exposes exactly
            // one property, Name.
            [DebuggerStepThrough]
            get { return this; }
        }

        /// <summary>
        /// Gets a value indicating whether or not the solution is an intermediate one.
        /// </summary>
        public bool IsIntermediate {
            [DebuggerStepThrough]
            get { return m_IsIntermediate; }
        }

        /// <summary>
        /// Gets the solution.
        /// </summary>
        public object Solution {
            // This is the same string that PropertyValue returns, so the completed text and the
            // displayed name always agree.
            [DebuggerStepThrough]
            get { return m_FullName; }
        }

        private string m_FullName;
        private bool m_IsIntermediate;
        #endregion


        #region IBrowsable methods
        /// <summary>
        /// Returns the current implementation of the abstract IBrowsable ancestor.
        /// </summary>
        /// <returns>The IBrowsable implementation.</returns>
        [DebuggerStepThrough]
        public IBrowsableTypeInfo GetBrowsableType() { return this; }

        /// <summary>
        /// Gets browsable objects that are related to the current one.
        /// </summary>
        /// <param name="relationNames">
        /// Identifies given relations as described in the remarks section.
        /// </param>
        /// <param name="filter">
        /// The filter to apply to the related collections, or <see langword="null"/> to omit 
        /// filtering.
        /// </param>
        /// <param name="sorter">
        /// The sorter to apply to the related collections, or <see langword="null"/> to omit 
        /// sorting.
        /// </param>
        /// <param name="preloadAttributes">
        /// A list of further information (e.g. property names) that shall be preloaded for the 
        /// result.
        /// </param>
        /// <param name="collectionBehavior">
        /// The collection behavior a related collection must provide.
        /// </param>
        /// <returns>No related browsables are provided.</returns>
        [DebuggerStepThrough]
        public IBrowsableCollection GetRelatedObjects(string[] relationNames, 
                                                      IBrowsingFilter filter, 
                                                      IBrowsingSorter sorter,
                                                      string[] preloadAttributes, 
                                                      BrowsableCollectionBehavior 
                                                          collectionBehavior) {
            // Null is returned, not an empty collection, so callers browsing this object must
            // handle a null result.
            return null;
        }

        /// <summary>
        /// Returns whether the browsable object is highly volatile.
        /// </summary>
        /// <returns><see langword="false"/> is always returned.</returns>
        public bool IsLink { [DebuggerStepThrough] get { return false; } }

        /// <summary>
        /// Gets whether a provider supports a fast bulk version of GetRelatedObjects.
        /// </summary>
        public bool SupportsMultiRelationQuery { [DebuggerStepThrough] get { return false; } }

        /// <summary>
        /// Gets whether a provider view may contain deleted objects.
        /// </summary>
        public bool IsDeleted { [DebuggerStepThrough] get { return false; } }

        /// <summary>
        /// Gets the type information helper.
        /// </summary>
        /// <returns>The type information of this instance's class.</returns>
        [DebuggerStepThrough]
        public IBrowsableTypeInfo[] GetBaseTypes() { return BrowsableHelper.EmptyBaseTypes; }

        /// <summary>
        /// Nothing to supply at this time
        /// </summary>
        /// <returns>
        /// <see langword="null"/> is always returned as no image is currently available.
        /// </returns>
        [DebuggerStepThrough]
        public ImageResource GetIcon() { return null; }

        /// <summary>
        /// Gets the localized name to an attribute that can be used to 
        /// visualize the attribute in the UI.
        /// </summary>
        /// <param name="attributeName">
        /// Name of the attribute to get a localized name of.
        /// </param>
        /// <returns>
        /// The localized name of the attribute that can be displayed in the UI.
        /// </returns>
        [DebuggerStepThrough]
        public Siemens.Automation.Basics.MultiLanguageString GetLocalizedAttributeName(string attributeName) {
            // The attribute name is handed back unchanged through the string conversion, so no
            // localization takes place.
            return attributeName;
        }

        /// <summary>
        /// Gets the localized name to the type that can be used to 
        /// visualize browsable objects of this type in the UI.
        /// </summary>
        /// <param name="plural">
        /// Set to <see langword="true"/> if the localized name of the plural type is requested,
        /// otherwise set it to <see langword="false"/>.
        /// </param>
        /// <returns>
        /// The localized name of this type that can be displayed in the UI.
        /// </returns>
        public Siemens.Automation.Basics.MultiLanguageString GetLocalizedTypeName(bool plural) {
            // The plural flag is ignored, and the text is the class's full CLR type name rather
            // than a localized caption.
            return new Siemens.Automation.Basics.MultiLanguageString(TypeName);
        }

        /// <summary>
        /// Returns the name of the <i>Name</i> attribute.
        /// </summary>
        /// <returns>Returns a constant string.</returns>
        [DebuggerStepThrough]
        public string GetNameOfNameAttribute() { return PropertyName; }

        /// <summary>
        /// Gets the type name.
        /// </summary>
        /// <remarks>
        /// This type is used when the solution does not represent an object and the base type 
        /// implementations are not used or they return <see langword="null"/>.
        /// Then the class name is returned.
        /// </remarks>
        public string TypeName { [DebuggerStepThrough] get { return GetType().FullName; } }
        #endregion


        #region IServiceProvider methods
        /// <summary>
        /// Gets the specialized service object for the service indicated by 
        /// <paramref name="serviceType" />.
        /// </summary>
        /// <param name="serviceType">
        /// The interface type of the service to retrieve.
        /// </param>
        /// <returns>
        /// An object that implements the requested <paramref name="serviceType"/>, or 
        /// <see langword="null"/> if the requested service type could not be found.
        /// </returns>
        public object GetService(Type serviceType) {
            // Only these two interfaces are served. Every other type yields null, including
            // IBrowsable, even though the class implements it.
            if (typeof(IPropertyContainer) == serviceType || 
                typeof(IPropertyAdapter) == serviceType) { 
                return this;
            } else {
                return null;
            }
        }
        #endregion


        #region IPropertyContainer methods
        /// <summary>
        /// Occurs as a result of an observable object change and is used to invalidate 
        /// specific data.
        /// </summary>
        /// <remarks>
        /// Not applicable to this class as no updates to the 
        /// <see cref="IPropertyAdapter"/> instance are possible and this keeps the 
        /// intrusiveness of EDC's on user provided business logic at a minimum level.
        /// </remarks>
        public event EventHandler ObjectChanged { add { } remove { } }

        /// <summary>
        /// Named properties exposed by this container.
        /// </summary>
        /// <returns>
        /// Only the <i>Name</i> property is provided, the name is returned as a constant string.
        /// </returns>
        public IList<string> Properties { [DebuggerStepThrough] get { return new string[] { PropertyName }; } }

        /// <summary>
        /// Satisfies the <see cref="IPropertyContainer"/> property access by returning 
        /// self if the supplied name matches the constant string used by the <i>Name</i> property 
        /// and <see langword="null"/> otherwise.
        /// </summary>
        /// <param name="name">The property name to access.</param>
        public IPropertyAdapter this[string name] { 
            // The string == comparison is ordinal and case-sensitive, so "name" returns null and
            // only "Name" returns this adapter.
            [DebuggerStepThrough]
            get { return name == PropertyName ? this : (IPropertyAdapter)null; }
        }
        #endregion


        #region IPropertyAdapter methods
        /// <summary>
        /// Specifies whether the property is visible to standard property browsers.
        /// </summary>
        public bool Browsable { [DebuggerStepThrough] get { return true; } }

        /// <summary>
        /// Specifies whether the property is enabled or disabled.
        /// </summary>
        public bool Enable { [DebuggerStepThrough] get { return true; } }

        /// <summary>
        /// Occurs after the data of the <i>Name</i> property has been changed.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> 
        PropertyChanged { add { } remove { } }

        /// <summary>
        /// Gets the name of the <i>Name</i> property.
        /// </summary>
        public string PropertyName { [DebuggerStepThrough] get { return "Name"; } }

        /// <summary>
        /// Gets the owner of this property.
        /// </summary>
        public object PropertyOwner { [DebuggerStepThrough] get { return this; } }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <remarks>
        /// A <i>string</i> type is returned.
        /// </remarks>
        public Type PropertyType { [DebuggerStepThrough] get { return typeof(string); } }

        /// <summary>
        /// Gets or sets the value of the wrapped property.
        /// </summary>
        /// <remarks>
        /// Reads as the constructor-supplied full name of the solution.
        /// </remarks>
        public object PropertyValue {
            // This reads the constructor-supplied full name, the same value as Solution.
            [DebuggerStepThrough]
            get { return m_FullName; }
            // Writing always throws, which matches ReadOnly returning true. The value is fixed for
            // the instance's lifetime.
            [DebuggerStepThrough]
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Specifies if the property is read-only.
        /// </summary>
        public bool ReadOnly { [DebuggerStepThrough] get { return true; } }

        /// <summary>
        /// Sets a new value without passing a command.
        /// </summary>
        /// <remarks>
        /// <b>Not supported, just throws a <see cref="NotSupportedException"/>.</b>
        /// </remarks>
        /// <param name="value">The new value to be set.</param>
        [DebuggerStepThrough]
        public void SetValueWithoutCommand(object value) { throw new NotSupportedException(); }

        /// <summary>
        /// Returns the type converter for the property.
        /// </summary>
        public TypeConverter TypeConverter { [DebuggerStepThrough] get { return null; } }

        /// <summary>
        /// Gets the user interface type editor.
        /// </summary>
        public object TypeEditor { [DebuggerStepThrough] get { return null; } }
        #endregion
    }
}
