using System;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions {
	/// <summary>
	/// Base class for both the <see cref="IAutoCompleteSolution"/> and the <see cref="ISolution"/>.
	/// </summary>
	internal abstract class AutoCompleteSolutionBase : ISolution, ISelectedSolutionListener {
		/// <summary>
		/// Column name for the auto completion result dialog: the name of the solution
		/// </summary>
		public const string NameColumn = "Name";

		/// <summary>
		/// Column name for the auto completion result dialog: the info column
		/// </summary>
		public const string InfoColumn = "Info";

		/// <summary>
		/// Column name for the auto completion result dialog: the extra column
		/// </summary>
		public const string ExtraColumn = "Extra";

		/// <summary>
		/// Column name for the auto completion result dialog: the comment column
		/// </summary>
		public const string CommentColumn = "Comment";

		/// <summary>
		/// Property container for the solutions; getter ensures lazy initialization.
		/// </summary>
		private SolutionPropertyContainer m_PropertyContainer;

		/// <summary>
		/// Saves away the value of the <see cref="SortName"/> property.
		/// </summary>
		private string m_SortName;


		/// <summary>
		/// Adds the property adapters to the container.
		/// Warning: One has to ensure the container contains the correct propertyAdapter for the auto complete
		/// entry
		/// </summary>
		/// <param name="container">the container to add</param>
		protected abstract void AddPropertyAdapters(SolutionPropertyContainer container);

		/// <summary>
		/// Gets the name of the auto complete entry
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Determines, whether the input and the auto complete entry matches, so that
		/// the user might decide to send this as a confirm
		/// </summary>
		/// <param name="input">the user has entered</param>
		/// <returns>true, if we consider this as a confirmation</returns>
		public abstract bool Matches(string input);

		#region ISolution Members

		/// <summary>
		/// Gets the solution of this instance
		/// </summary>
		public object Solution => this;

		/// <summary>
		/// Display data for auto completion result dialog
		/// </summary>
		public IPropertyContainer DisplayData {
			get {
				// The container is built on the first read of DisplayData, so AddPropertyAdapters
				// runs once per instance and only after all constructors have finished.
				if (m_PropertyContainer == null) {
					m_PropertyContainer = new SolutionPropertyContainer();
					AddPropertyAdapters(m_PropertyContainer);
				}

				return m_PropertyContainer;
			}
		}

		/// <summary>
		/// Determines, whether this object is an intermediate solution
		/// </summary>
		public virtual bool IsIntermediate => false;

		/// <summary>
		/// Determines the positon inside the lexicographical sorting order
		/// Note: This is the sorting order, *not* the display order.
		/// </summary>
		string ISolution.SortName => m_SortName ?? (m_SortName = GetSortName());

		/// <summary>
		/// Determines the positon inside the lexicographical sorting order
		/// </summary>
		public virtual string SortName => Name;

		/// <summary>
		/// Determines, whether this solution has a specific position special position
		/// inside the auto completion dialog.
		/// </summary>
		public virtual SortPosition SortPosition => SortPosition.Normal;

		/// <summary>
		/// Query method for querying some services
		/// </summary>
		/// <param name="serviceType">to query</param>
		public virtual object GetService(Type serviceType) {
			// Only the selection listener is offered; every other service type yields null.
			if (serviceType == typeof(ISelectedSolutionListener)) {
				return this;
			}

			return null;
		}

		#endregion

		#region ISelectedSolutionListener Members

		/// <summary>
		/// On solution selection
		/// </summary>
		void ISelectedSolutionListener.OnSolutionSelected(SelectedSolutionInfo selectedSolutionInfo) {
			if (selectedSolutionInfo == null) {
				throw new ArgumentNullException(nameof(selectedSolutionInfo));
			}

			// The cursor goes to the end of the inserted text: for "Motor1" it becomes 6.
			selectedSolutionInfo.CursorPosition = GetCursorPosition(selectedSolutionInfo.NewText);
		}

		#endregion

		#region ISolution Members

		/// <summary>
		/// Gets the text for the info column
		/// </summary>
		public virtual string Info => null;

		/// <summary>
		/// Gets the EXTRA text for the extra column
		/// </summary>
		public virtual string Extra => null;

		/// <summary>
		/// Gets the comment
		/// </summary>
		public virtual string Comment => null;

		/// <summary>
		/// Gets the value to be inserted, if the user selects this entry
		/// </summary>
		public virtual string Value => Name;

		public override string ToString() {
			// Yields the text that is inserted. Value and Name are the same unless a derived class
			// overrides one of them.
			return Value;
		}

		#endregion

		private int GetCursorPosition(string newText) {
			// Null or empty text puts the cursor at 0 instead of failing.
			if (string.IsNullOrEmpty(newText)) {
				return 0;
			}

			return newText.Length;
		}

		/// <summary>
		/// Determines the positon inside the lexicographical sorting order
		/// </summary>
		private string GetSortName() {
			// Reads the virtual SortName, so a derived override decides the value.
			// ISolution.SortName caches the first result, so a later change of the sort name does
			// not move an existing solution in the ordering.
			return SortName;
		}
	}
}
