/*
 * Routes the commands of the testcase text editor. A small table of handlers for the scope,
 * comment/uncomment and goto commands is checked first, and any command ID not in it falls through
 * to the PLITextView passed to the constructor. UI updates are filtered before that routing: when
 * the command's context is a browsable testcase that is read-only, every command outside an
 * allowlist is disabled. Construction fails unless the ApplicationTest target data provider and
 * its UI data provider exist. PreDetach empties the table, so from then on every command goes to
 * the text view.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProductSupport;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.ProductSupport.Testsuite;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler
{
	/// <summary>
	/// Dispatches the commands of the testcase text editor.
	/// </summary>
	internal class EditorCommandDispatcher : BaseCommandHandler, IDlc
	{
		/// <summary>
		/// Handler table keyed by command ID; the comment and uncomment IDs each get their own
		/// CommentTestcase instance bound to the same text view.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, ICommandTarget> m_Container;
		/// <summary>
		/// Fallback target for every command ID that is not a key of m_Container; each OnX method
		/// below uses the same table-then-text-view choice.
		/// </summary>
		private readonly PLITextView m_TextViewHandler;
		/// <summary>
		/// View-only commands (copy, select all, folding, scope toolbar refresh) that stay enabled
		/// while the testcase is read-only; all other commands are disabled in that state.
		/// </summary>
		private readonly string[] m_AllowedReadOnlyCommands = new string[]
		{
			"Testsuite.SystemTest.UpdateScopeToolbar",
			"Common.Copy",
			"Texteditor.ExpandAll",
			"Texteditor.CollapseAll",
			"Texteditor.Expand",
			"Texteditor.Collapse",
			"Application.SelectAll"
		};
		#region Constructors & Destructor
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="pliTextView"></param>
		/// <param name="testcase"></param>
		internal EditorCommandDispatcher(PLITextView pliTextView, IBrowsable testcase)
		{
			m_TextViewHandler = pliTextView ?? throw new ArgumentNullException(nameof(pliTextView));

			// many things will break if opc/spl target is missing, so let's complain here and only here
			var targetDataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.ApplicationTest);
			// The provider is only checked here and not kept; construction stops at this point if
			// no ApplicationTest target is registered.
			if (targetDataProvider == null)
				throw new ArgumentNullException("Target configuration not available");

			// The UI provider is likewise only checked for presence, so a target without UI
			// configuration cannot open this editor.
			var interfaceToCheckUiDataProvider = targetDataProvider.GetUIDataProvider();
			if (interfaceToCheckUiDataProvider == null)
				throw new ArgumentNullException("Target-UI configuration not available");

			m_Container = new System.Collections.Generic.Dictionary<string, ICommandTarget>
			{
				{
					"Testsuite.SystemTest.SetScopeSelector",
					new SetScope(pliTextView)
				},

				{
					"Testsuite.SystemTest.UpdateScopeToolbar",
					new ScopeToolbarUpdate(testcase)
				},

				{
					"Testsuite.SystemTest.CommentTestcase",
					new CommentTestcase(pliTextView)
				},

				{
					"Testsuite.SystemTest.UnCommentTestcase",
					new CommentTestcase(pliTextView)
				},
				
				{
					"Application.GotoNavigation",
					new NonUndoAction.GotoHandling(pliTextView)
				}
			};
		}
		#endregion

		#region Command handler methods

		protected override bool OnIsResponsible(ICommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			
			if (command.CommandID == null)
				throw new ArgumentException("CommandID is NULL");

			// A table entry wins over the text view; for example "Common.Copy" has no entry, so
			// the text view decides responsibility for it.
			return !m_Container.ContainsKey(command.CommandID) ? m_TextViewHandler.IsResponsible(command) : m_Container[command.CommandID].IsResponsible(command);
		}

		protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			if (updateUi == null)
				throw new ArgumentNullException(nameof(updateUi));

			var selectedBrowsable = command.ContextObject as IBrowsable;

			// Any browsable context object is expected to offer ISystemTestcaseDO, since the
			// service is used without a null check.
			if (selectedBrowsable != null &&  selectedBrowsable.GetService<ISystemTestcaseDO>().IsReadOnly &&
			    !m_AllowedReadOnlyCommands.Contains(command.CommandID))
			{
				updateUi.Enabled = false;
				// Returning true marks the update as handled, so neither the table handler nor the
				// text view sees this command.
				return true;
			}

			return !m_Container.ContainsKey(command.CommandID) ? m_TextViewHandler.UpdateCommandUI(command, updateUi) : m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
		}

		protected override CommandResult OnExecute(ICommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			return !m_Container.ContainsKey(command.CommandID) ? m_TextViewHandler.Execute(command) : m_Container[command.CommandID].Execute(command);
		}

		protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			// Undo behaviour comes from the same target that executes the command, so the two stay
			// consistent for each ID.
			return !m_Container.ContainsKey(command.CommandID)
			  ? m_TextViewHandler.GetUndoBehavior(command)
			  : m_Container[command.CommandID].GetUndoBehavior(command);
		}

		protected override void OnGetDescription(ICommand command,
							 out MultiLanguageString simpleDescription,
							 out MultiLanguageString detailedDescription,
							 out MultiLanguageString tooltipText)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			// Descriptions follow the same routing, so a table command shows its own handler's
			// texts rather than the text view's.
			if (m_Container.ContainsKey(command.CommandID))
			{
				m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
			}
			else
			{
				m_TextViewHandler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
			}
		}
		#endregion

		#region IDlc methods
		public bool Attach(IWorkingContext workingContext)
		{
			// Only stores the context; no session registration happens here, unlike the
			// project-tree dispatcher.
			WorkingContext = workingContext ?? throw new ArgumentNullException(nameof(workingContext));

			return true;
		}

		public void PostAttach()
		{ }

		public void PreDetach()
		{
			// After clearing, every lookup misses and all commands, including scope and comment
			// commands, are routed to m_TextViewHandler.
			m_Container.Clear();
		}

		public void Detach()
		{ }

		public IDlc Clone(IWorkingContext workingContext)
		{
			// Rebinds this instance and returns it, so the caller's "clone" shares the handler
			// table and text view, and the earlier WorkingContext is overwritten.
			WorkingContext = workingContext ?? throw new ArgumentNullException(nameof(workingContext));

			return this;
		}

		public PreDetachResults CanUnload => PreDetachResults.CanDetachSilent;
		public string ClassName => GetType().FullName;
		public IWorkingContext WorkingContext { get; private set; }
		#endregion

	}
}
