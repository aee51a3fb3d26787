using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler
{
	/// <summary>
	/// CommandDispatcher to handling all commands belonging to the project tree
	/// </summary>
	internal class CommandDispatcher : BaseCommandHandler, IDlc
	{
		/// <summary>
		/// Property of folder nodes; the unboxing cast below throws if the value is missing or not
		/// a bool.
		/// </summary>
		private const string DisplayReadOnly = "DisplayReadOnly";
		private readonly System.Collections.Generic.Dictionary<string, ICommandTarget> m_Container;
		/// <summary>
		/// These commands stay enabled on read-only items, so read-only testcases can still be
		/// opened and exported. They must match keys in m_Container.
		/// </summary>
		private readonly string[] AllowedReadOnlyCommands = new string[] { "Application.EditObject", "Testsuite.SystemTest.ExportTestcase" };
		#region Constructors & Destructor
		/// <summary>
		/// constructor
		/// </summary>
		public CommandDispatcher()
		{
			// Construction fails without the semantic data provider because ExecuteTestcase is
			// built with it.
			var semanticDataProvider = SystemTestTargetRepo.GetInstance.GetSemanticDataProvider;
			if (semanticDataProvider == null)
				throw new InvalidOperationException("Target configuration not available");

			// Keys are compared case-sensitively by the default dictionary comparer. The five
			// disabled IDs must also be listed in DisableContextMenu.OnIsResponsible, or it
			// reports that it is not responsible for them.
			m_Container = new System.Collections.Generic.Dictionary<string, ICommandTarget>
			{
				//===========================================================================================
				// Disable context menu commands
				{ "Application.Print",		new DisableContextMenu()},
				{ "Application.PrintPreviewSem",		new DisableContextMenu()},
				{ "Application.GoOnline",		new DisableContextMenu()},
				{ "Application.GoOffline",		new DisableContextMenu()},
				{ "Application.SearchReplace.OpenEditorWithSearchScopeValidation",		new DisableContextMenu()},
				//===========================================================================================
				// TreeEditor commands
				{ "Common.Delete",		new DeleteTestcase()},
				{ "Testsuite.SystemTest.CreateTestcase",		new CreateTestcase()},
				{ "Common.Paste",		new PasteTestcase()},
				{ "Application.EditObject", new OpenTestcaseEditor()},
				{ "Testsuite.SystemTest.ExecuteTestcase", new ExecuteTestcase(semanticDataProvider)},
				{ "Testsuite.SystemTest.RefreshTestcase", new RefreshTestcase()},
				{ "Testsuite.SystemTest.ExportTestcase", new ExportTestcases()},
				{ "Testsuite.SystemTest.ImportTestcase", new ImportTestcases()}
				//===========================================================================================
			};
		}
		#endregion

		#region Command handler methods

		/// <summary>
		/// Method is responsible or not
		/// </summary>
		/// <param name="command">ID of the command</param>
		/// <returns>True if the dispather is for this command</returns>
		protected override bool OnIsResponsible(ICommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			if (command.CommandID == null)
				throw new ArgumentException("CommandID is NULL");

			return m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].IsResponsible(command);
		}

		/// <summary>
		/// Updates the status of command user interface elements.
		/// </summary>
		/// <param name="command"> ID of the command</param>
		/// <param name="updateUi">The user interface status of the command</param>
		/// <returns>True if response to a command</returns>
		protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
		{
			if (updateUi == null)
				throw new ArgumentNullException(nameof(updateUi));

			var commandUtility = new TestcaseCommandUtility();
			
			commandUtility.ValidateInputCommand(command);

			var selectedBrowsable = commandUtility.ExtractSelectedBrowsableFromCommand(command);

			// The read-only gate runs before the table lookup. It disables any command not in
			// AllowedReadOnlyCommands and returns true for it, even when the ID is not in
			// m_Container.
			if (selectedBrowsable != null && !AllowedReadOnlyCommands.Contains(command.CommandID))
			{
				// Only these exact type names are checked. Any other browsable type skips the
				// read-only gate.
				switch (selectedBrowsable.GetBrowsableType().TypeName)
				{
					case "SystemTest.Browsable.SystemTestcase":
						var systemTestcaseBase = selectedBrowsable.GetService<ISystemTestcaseDO>();
						if (systemTestcaseBase.IsReadOnly)
						{
							updateUi.Enabled = false;
							return true;
						}
						break;

					case "Siemens.Automation.DomainModel.FolderData.SystemTestFolder":
					case "Siemens.Welrator.Testsuite.SystemTestVirtualFolder":
						var currentNode = selectedBrowsable.GetService<IPropertyContainer>();
						var isReadOnly = (bool)currentNode[DisplayReadOnly].PropertyValue;
						if (isReadOnly)
						{
							updateUi.Enabled = false;
							return true;
						}
						break;
				}
			}

			return m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
		}

		/// <summary>
		/// Method for control command execution
		/// </summary>
		/// <param name="command">UID of the command</param>
		/// <returns>The result of a command exectution</returns>
		protected override CommandResult OnExecute(ICommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			if (command.CommandID == null)
				throw new ArgumentException("CommandID is NULL");

			// Indexing throws KeyNotFoundException for an ID not in the table, which includes
			// every ID after PreDetach.
			return m_Container[command.CommandID].Execute(command);
		}

		/// <summary>
		/// Gets the targets undo behavior.
		/// </summary>
		/// <param name="command">The Command object.</param>
		/// <returns>The undo behavior of the target.</returns>
		protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			if (command.CommandID == null)
				throw new ArgumentException("CommandID is NULL");

			return m_Container[command.CommandID].GetUndoBehavior(command);
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <param name="command">The Command object.</param>
		/// <param name="simpleDescription">The property of the object in short description.</param>
		/// <param name="detailedDescription">The property of the object in detailed description</param>
		/// <param name="tooltipText">The object tooltip text.</param>
		protected override void OnGetDescription(ICommand command,
							 out MultiLanguageString simpleDescription,
							 out MultiLanguageString detailedDescription,
							 out MultiLanguageString tooltipText)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			if (command.CommandID == null)
				throw new ArgumentException("CommandID is NULL");

			m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
		}
		#endregion

		#region IDlc methods
		/// <summary>
		/// Attaches the specified working context.
		/// </summary>
		/// <param name="workingContext">The working context.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">workingContext</exception>
		public bool Attach(IWorkingContext workingContext)
		{
			// Always returns true. Only an online view context is stored as the session's view
			// working context.
			WorkingContext = workingContext ?? throw new ArgumentNullException(nameof(workingContext));

			if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Online)
				return true;

			if (!workingContext.IsViewContext)
				return true;

			SessionManager.GetSessionMangerInstance.GetSessionInstance(workingContext).ViewWorkingContext = workingContext;

			return true;
		}

		/// <summary>
		/// Posts the attach.
		/// </summary>
		public void PostAttach()
		{}

		/// <summary>
		/// Pre the detach.
		/// </summary>
		public void PreDetach()
		{
			// After this, OnIsResponsible returns false for every command, while execute, undo and
			// description calls throw.
			m_Container.Clear();
		}

		/// <summary>
		/// Detaches this instance.
		/// </summary>
		public void Detach()
		{}

		/// <summary>
		/// Clones the specified working context.
		/// </summary>
		/// <param name="workingContext">The working context.</param>
		/// <returns>The new IDlc object for the new working context.</returns>
		public IDlc Clone(IWorkingContext workingContext)
		{
			// Returns a new instance with its own handler table, bound to the given working
			// context.
			var context = workingContext ?? throw new ArgumentNullException(nameof(workingContext));

			return new CommandDispatcher { WorkingContext = context };
		}

		/// <summary>
		/// Gets a value indicating whether this instance can unload.
		/// </summary>
		/// <value>The can unload.</value>
		public PreDetachResults CanUnload => PreDetachResults.CanDetachSilent;

		/// <summary>
		/// Gets the name of the class.
		/// </summary>
		/// <value>The name of the class.</value>
		public string ClassName => GetType().FullName;

		public IWorkingContext WorkingContext { get; private set; }
		#endregion

	}
}
