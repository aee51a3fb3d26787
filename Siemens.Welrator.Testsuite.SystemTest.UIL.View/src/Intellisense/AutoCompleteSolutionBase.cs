namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.Testsuite.Common.Services.Utility;

    /// <summary>
    /// Base class for solutions which support data bindings.
    /// </summary>
    internal abstract class AutoCompleteSolutionBase : ISolution, IAutoCompleteSolution, IServiceProvider, ISelectedSolutionListener
    {
        #region constants

        /// <summary>
        /// Property names under which the display container stores the adapters; lookups by name
        /// must use these exact strings.
        /// </summary>
        public const string NameColumn = "Name";
        public const string TypeColumn = "Type";
        public const string AccessLevelColumn = "AccessLevel";
        public const string CommentColumn = "Comment";
        public const string TagTypeColumn = "TagType";

        #endregion

        private SolutionPropertyContainer m_PropertyContainer;
        private string m_SortName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteSolutionBase"/> class.
        /// </summary>
        protected AutoCompleteSolutionBase()
        {
        }

        /// <summary>
        /// Gets the name of the solution.
        /// </summary>
        /// <value>The name of the solution.</value>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the type of the tag.
        /// </summary>
        public abstract string TagType { get; }

        /// <summary>
        /// Adds the property adapters.
        /// </summary>
        /// <param name="container">The target container for the property adapters.</param>
        protected abstract void AddPropertyAdapters(SolutionPropertyContainer container);

        /// <summary>
        /// Checks whether one would suggest this solution for the specified input.
        /// </summary>
        /// <param name="input">The input (used for matching).</param>
        /// <returns>true, if the solution should be suggested</returns>
        public abstract bool Matches(string input);

        /// <summary>
        /// Gets data to be bound to a UI container
        /// </summary>
        /// <value>The data used for binding to a UI Control.</value>
        public object Solution
        {
            // The solution itself is the bound object.
            get { return this; }
        }

        /// <summary>
        /// Gets the display data.
        /// </summary>
        /// <value>
        /// The display data.
        /// </value>
        public IPropertyContainer DisplayData
        {
            get
            {
                // Built on first access and reused afterwards, so the derived AddPropertyAdapters
                // runs at most once per solution.
                if (this.m_PropertyContainer == null)
                {
                    this.m_PropertyContainer = new SolutionPropertyContainer();
                    this.AddPropertyAdapters(this.m_PropertyContainer);
                }

                return this.m_PropertyContainer;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is intermediate.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is intermediate; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsIntermediate
        {
            get { return false; }
        }


        /// <summary>
        /// Gets the name by which this solution should be sorted.
        /// </summary>
        string ISolution.SortName
        {
            // The ISolution sort name goes through m_SortName via CollectionUtility.Get; the
            // overridable SortName supplies the value.
            get { return CollectionUtility.Get(ref this.m_SortName, () => this.SortName); }
        }

        /// <summary>
        /// Gets the name by which this solution should be sorted.
        /// </summary>
        public virtual string SortName
        {
            // Defaults to Name; overrides may sort by a different key than the one shown.
            get { return this.Name; }
        }

        /// <summary>
        /// Gets the position of the solution.
        /// </summary>
        /// <value>The position.</value>
        public virtual SortPosition SortPosition
        {
            // Normal unless overridden; the comparer orders by this before the name.
            get { return SortPosition.Normal; }
        }

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns>
        /// Service
        /// </returns>
        public virtual object GetService(Type serviceType)
        {
            // Only the selection listener is served, by this instance; every other service type
            // yields null.
            if (serviceType == typeof(ISelectedSolutionListener))
            {
                return this;
            }

            return null;
        }

        #region ISelectedSolutionListener Members

        /// <summary>
        /// Occurs when the solution has been selected.
        /// </summary>
        /// <param name="selectedSolutionInfo">Details information about the selected solution.</param>
        /// <exception cref="System.ArgumentNullException">selectedSolutionInfo is null</exception>
        void ISelectedSolutionListener.OnSolutionSelected(SelectedSolutionInfo selectedSolutionInfo)
        {
            if (selectedSolutionInfo == null)
            {
                throw new ArgumentNullException("selectedSolutionInfo");
            }

            // Places the cursor at the end of the inserted text.
            selectedSolutionInfo.CursorPosition = this.GetCursorPosition(selectedSolutionInfo.NewText);
        }
        #endregion

        /// <summary>
        /// Gets the Type of the solution.
        /// </summary>
        public virtual string Type { get; }

        /// <summary>
        /// Gets the access level of the solution.
        /// </summary>
        public virtual string AccessLevel { get; }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public virtual string Comment { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public virtual string Value
        {
            get
            {
                return this.Name;
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Value defaults to Name, so the text form is the name unless Value is overridden.
            return this.Value;
        }

        private int GetCursorPosition(string newText)
        {
            // Null or empty text puts the cursor at 0; otherwise it goes after the last character,
            // so Start gives 5.
            if (string.IsNullOrEmpty(newText))
            {
                return 0;
            }

            return newText.Length;
        }
    }
}
