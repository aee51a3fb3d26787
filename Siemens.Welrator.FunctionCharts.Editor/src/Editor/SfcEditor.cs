using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.FindReplace;
using Siemens.Automation.UI.Theming;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorLogic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// This class manages the Kernel view of a Sfc
	/// </summary>
	internal class SfcEditor : EsEditorView, ISfcEditorAdapter
	{
		public const string CmdCreateSequence = "FunctionCharts.CreateSfcSequence";

		private ELSfc m_Sfc;
		private string m_Sequence = null;
		private StateImages m_StateImages = null;

		/// <summary>
		/// property Sfc
		/// the underlying SF-Chart
		/// </summary>
		public IDomainObject Sfc
		{
			get { return m_Sfc.Sfc; }
		}

		/// <summary>
		/// property EditObject
		/// the object used for the data binding
		/// </summary>
		public override object EditObject
		{
			get { return null; }
		}

		/// <summary>
		/// property Editor
		/// the editor kernel executing the graphical editing of the sf-chart
		/// </summary>
		public ISfcEditorKernel Editor
		{
			get { return m_Editor as ISfcEditorKernel; }
		}

		public event EventHandler SequenceChanged;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="parent">the parent editor</param>
		/// <param name="sfc">the sfc to edit</param>
		/// <param name="context">the working context</param>
		/// <param name="hidden">view or no view</param>
		public SfcEditor(EsEditor parent, IDomainObject sfc, IWorkingContext context, bool hidden)
			: base(parent, context, hidden)
		{
			// Inform the SyntaxSettingsObserver that this SFC is affected by the edit activities (important normally for non existing objects)
			LocalSelectionProvider.SetWorkedOnObject(sfc);

			// the fonts names come from the standard themes, so they have to be set, otherwise they're null
			SfcGlobals.SetOverviewFontNames(EsConstants.DefaultFont,EsConstants.DefaultFont,EsConstants.DefaultFont);

			// ELSfc receives this view as its adapter and must exist before the kernel, which is
			// built on its current sequencer.
			m_Sfc = new ELSfc(sfc, context, this);

			m_PropertyContainer = sfc.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
			m_Caption = (MultiLanguageString)sfc.GetParent().Name;

			// create and initialize the kernel
			SetEditorKernel(EditorProvider.GetSfcEditor(this, m_Sfc.CurrentSequencer, hidden, true));

			m_ToolBarProperties = new ToolBarPropertyContainer(this, 11);

			m_Sfc.SequenceChanged += new EventHandler(SfcSequenceChanged);
		}

		/// <summary>
		/// Initialize this view
		/// </summary>
		/// <param name="chartLogic">The editor's chart logic</param>
		/// <param name="openArgument">the argument used for opening</param>
		public override void Init(IChartLogic chartLogic, object openArgument)
		{
			base.Init(chartLogic, openArgument);

			// Text colors are global and are set from the active theme before the kernel
			// initializes.
			SetColors();

			m_Editor.Init();
			m_Editor.BackColor = BackColor;

			// This is subscribed after the kernel is initialized. Dispose and SetSequence remove
			// the handler again.
			this.Editor.InsertModeChanged += new EventHandler(Editor_InsertModeChanged);
			Focus();
		}

		#region override

		/// <summary>
		/// sets the colors with the the actual color set
		/// </summary>
		private void SetColors()
		{
			Theme theme = ThemeManager.Instance.GetTheme();
			CommonGlobals.SetTextColors(theme.Color.Font, theme.Color.Error, theme.Color.RolloutErrorInput, theme.Color.RolloutWarningInput);
		}

		/// <summary>
		/// Dispose the ressource consumed by this view
		/// </summary>
		/// <param name="disposing">whether disposing or not</param>
		protected override void Dispose(bool disposing)
		{
			// When Predispose returns false, nothing is released and the base Dispose is not
			// called.
			if (!Predispose())
			{
				return;
			}
			if (m_StateImages != null)
			{
				m_StateImages.Dispose();
			}
			// A new delegate instance removes the handler because delegates compare equal by
			// target and method. Handlers are detached before m_Sfc is disposed.
			this.Editor.InsertModeChanged -= new EventHandler(Editor_InsertModeChanged);
			m_Sfc.SequenceChanged -= new EventHandler(SfcSequenceChanged);
			m_Sfc.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Executes the given command
		/// </summary>
		/// <param name="command"> the command to execute</param>
		/// <returns>the result either of type CommandReturnCodes or EsResult</returns>
		public override CommandResult ExecuteCommand(ICommand command)
		{
			// Commands not matched below return Failed.
			CommandResult result = new CommandResult(CommandReturnCodes.Failed);

			switch (command.CommandID)
			{
				case CmdCreateSequence:
					{
						CreateSequence();
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.NoInsert":
					{
						Editor.InsertMode = SfcInsertModes.None;
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.InsertSequence":
					{
						Editor.InsertMode = SfcInsertModes.Sequence;
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.InsertAlternative":
					{
						Editor.InsertMode = SfcInsertModes.Alternative;
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.InsertSimultaneous":
					{
						Editor.InsertMode = SfcInsertModes.Simultaneous;
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.InsertJump":
					{
						Editor.InsertMode = SfcInsertModes.Jump;
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.InsertLoop":
					{
						Editor.InsertMode = SfcInsertModes.Loop;
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.InsertTextBlock":
					{
						Editor.InsertMode = SfcInsertModes.TextBlock;
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.SetJumpTarget":
					{
						result.ReturnCode = SetJumpTarget(command);
					}
					break;

				case "FunctionCharts.SetLoopTarget":
					{
						result.ReturnCode = SetLoopTarget(command);
					}
					break;

				case "Application.ZoomIn":
					{
						SetZoom(GetZoomInFactor());
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "Application.ZoomOut":
					{
						SetZoom(GetZoomOutFactor());
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.ZoomSelection":
					{
						SetZoom(FitZoomMode.Selection);
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "Application.ZoomFitToScreen":
					{
						SetZoom(FitZoomMode.Screen);
						result.ReturnCode = CommandReturnCodes.Handled;
					}
					break;

				case "FunctionCharts.AddNewTextBlock":
					{
						// with delayed command execution the command objects get lost, therefore applicate another way
						result.ReturnCode = AddNewTextBlock(command);
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Update the command's UI status.
		/// </summary>
		/// <param name="command">the command whose UI should be updated</param>
		/// <param name="updateUI">The UI updating interface provided by the frame</param>
		/// <returns>true, if handled by this object</returns>
		public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			bool result = false;

			switch (command.CommandID)
			{
				case "FunctionCharts.NoInsert":
					{
						updateUI.Enabled = true;
						updateUI.Checked = Editor.InsertMode == SfcInsertModes.None;
						result = true;
					}
					break;

				case "FunctionCharts.InsertSequence":
					{
						updateUI.Enabled = true;
						updateUI.Checked = Editor.InsertMode == SfcInsertModes.Sequence;
						result = true;
					}
					break;

				case "FunctionCharts.InsertAlternative":
					{
						updateUI.Enabled = true;
						updateUI.Checked = Editor.InsertMode == SfcInsertModes.Alternative;
						result = true;
					}
					break;

				case "FunctionCharts.InsertSimultaneous":
					{
						updateUI.Enabled = true;
						updateUI.Checked = Editor.InsertMode == SfcInsertModes.Simultaneous;
						result = true;
					}
					break;

				case "FunctionCharts.InsertJump":
					{
						updateUI.Enabled = true;
						updateUI.Checked = Editor.InsertMode == SfcInsertModes.Jump;
						result = true;
					}
					break;

				case "FunctionCharts.InsertLoop":
					{
						updateUI.Enabled = true;
						updateUI.Checked = Editor.InsertMode == SfcInsertModes.Loop;
						result = true;
					}
					break;

				case "FunctionCharts.InsertTextBlock":
					{
						updateUI.Enabled = true;
						updateUI.Checked = Editor.InsertMode == SfcInsertModes.TextBlock;
						result = true;
					}
					break;

				case "FunctionCharts.SetJumpTarget":
					{
						updateUI.Enabled = true;
						result = true;
					}
					break;

				case "FunctionCharts.SetLoopTarget":
					{
						updateUI.Enabled = true;
						result = true;
					}
					break;

				case "Application.ZoomIn":
					{
						// Zoom in is enabled only while the next step stays below 400 %. At 3.7
						// the next step is about 4.11, which is 411, so the command is disabled.
						updateUI.Enabled = (int)(GetZoomInFactor() * 100) < 400;
						result = true;
					}
					break;

				case "Application.ZoomOut":
					{
						// Zoom out is enabled only while the next step stays above 20 %. At 0.22
						// the next step is 0.198, truncated to 19, so the command is disabled.
						updateUI.Enabled = (int)(GetZoomOutFactor() * 100) > 20;
						result = true;
					}
					break;

				case "Application.ZoomFactor":
					{
						updateUI.Enabled = true;
						result = true;
					}
					break;

				case "FunctionCharts.ZoomSelection":
					{
						updateUI.Enabled = true;
						result = true;
					}
					break;

				case "Application.ZoomFitToScreen":
					{
						updateUI.Enabled = true;
						result = true;
					}
					break;

				case "FunctionCharts.ZoomComboBox":
				case "FunctionCharts.SequenceComboBox":
					{
						// The combo boxes bind to the toolbar property container, using the
						// command id as the property name. A UI update without
						// ICommandUIUpdateData is reported as not handled.
						if (updateUI is ICommandUIUpdateData uiData)
						{
							uiData.PropertyContainer = m_ToolBarProperties;
							uiData.PropertyName = command.CommandID;
							result = true;
						}
					}
					break;

				case "FunctionCharts.AddNewTextBlock":
					{
						// Whether a new text block can be added is decided by the current
						// sequencer.
						updateUI.Enabled = m_Sfc.CurrentSequencer.CanAddTextBlock;
						result = true;
					}
					break;
			}

			return result;
		}

		/// <summary>
		/// determines wether a command is handled by this view
		/// </summary>
		/// <param name="command"> the command to check</param>
		/// <returns>true if handled by this instance</returns>
		public override bool IsResponsible(ICommand command)
		{
			// Commands in the shared SfcEditorCommands list are handled here, together with the
			// zoom, sequence combo and text block commands below.
			foreach (EsConstants.CommandListEntry entry in EsConstants.SfcEditorCommands)
			{
				if (entry.Command == command.CommandID)
				{
					return true;
				}
			}

			switch (command.CommandID)
			{
				case "Application.ZoomIn":
				case "Application.ZoomOut":
				case "Application.ZoomFactor":
				case "FunctionCharts.ZoomComboBox":
				case "FunctionCharts.ZoomSelection":
				case "Application.ZoomFitToScreen":
				case "FunctionCharts.SequenceComboBox":
				case "FunctionCharts.AddNewTextBlock":
					{
						return true;
					}
			}

			return false;
		}

		/// <summary>
		/// indicates, if the command must be stored for the undo-stack after execution
		/// </summary>
		/// <param name="command">the command to check</param>
		/// <returns>if the command may undone</returns>
		public override TargetUndoBehavior GetUndoBehavior(ICommand command)
		{
			TargetUndoBehavior behavior = TargetUndoBehavior.ChildrenUndoable;

			// Creating a sequence is never put on the undo stack. Other commands take their
			// behavior from SfcEditorCommands and default to ChildrenUndoable.
			if (command.CommandID == CmdCreateSequence)
			{
				return TargetUndoBehavior.NotUndoable;
			}

			if (command != null)
			{
				for (int i = 0; i < EsConstants.SfcEditorCommands.Length; i++)
				{
					if (command.CommandID == EsConstants.SfcEditorCommands[i].Command)
					{
						behavior = EsConstants.SfcEditorCommands[i].UndoBehavior;
						break;
					}
				}
			}

			return behavior;
		}

		public override void GetDescription(ICommand command, ref MultiLanguageString simpleDescription, ref MultiLanguageString detailedDescription, ref MultiLanguageString tooltipText)
		{
			switch (command.CommandID)
			{
				case "FunctionCharts.AddNewTextBlock":
					simpleDescription = new MultiLanguageString("AddNewTextBlock", typeof(SfcEditor));
					detailedDescription = new MultiLanguageString("AddNewTextBlockDetailed", typeof(SfcEditor));
					tooltipText = new MultiLanguageString("TooltipAddNewTextBlock", typeof(SfcEditor));
					break;
			}
		}

		/// <summary>
		/// Find in the associated files for the given FindText
		/// </summary>
		/// <param name="FindText">the text to search</param>
		/// <param name="SearchDirection">the direction to search</param>
		/// <param name="SearchScope">the search scope</param>
		/// <param name="MatchCase">whether to search case sensitive or not</param>
		/// <param name="FindInHiddenTexts">should be found in hidden texts</param>
		/// <param name="TypeText">a text describing the object type that was searched</param>
		public override void Find(string FindText, SearchDirection SearchDirection, SearchScope SearchScope, bool MatchCase, bool FindInHiddenTexts, string TypeText)
		{
			// intentionally left blank
		}

		public override void FindNext()
		{
			// intentionally left blank
		}

		/// <summary>
		/// Replace a text element belonging to this view
		/// </summary>
		/// <param name="FindText">the text to replace</param>
		/// <param name="SearchDirection">search direction</param>
		/// <param name="MatchCase">indicates whether to search case sensitive or not</param>
		/// <param name="TypeText">string containing the type of elements suche for.This is</param>
		/// <param name="SearchScope">search scope</param>
		/// <param name="FindInHiddenTexts">if true also texts which currently are not visible are searched,
		/// otherwise the search is done only in visible texts</param>
		/// <param name="ReplaceWithText">new text</param>
		public override void Replace(string FindText, SearchDirection SearchDirection, SearchScope SearchScope, bool MatchCase, bool FindInHiddenTexts, string TypeText, string ReplaceWithText)
		{
			// intentionally left blank
		}

		/// <summary>
		/// Method declaration.
		/// </summary>
		public override void ReplaceAll(string FindText, SearchDirection SearchDirection, SearchScope SearchScope, bool MatchCase, bool FindInHiddenTexts, string TypeText, string ReplaceWithText)
		{
			// intentionally left blank
		}

		/// <summary>
		/// Exports the view as pdf
		/// </summary>
		/// <param name="contentDocument">the pdf document</param>
		/// <param name="eventLogger">the logger</param>
		/// <param name="caption">caption of this printed object</param>
		public override void Print(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
		{
			// intentionally left blank
		}

		/// <summary>
		/// returns the background Image for the editor
		/// </summary>
		/// <param name="imageGamma">the gamma factor</param>
		/// <returns>the image</returns>
		protected override Image GetBackGroundImage(out float imageGamma)
		{
			imageGamma = 1.0f;
			return null;
		}

		#endregion override

		/// <summary>
		/// method inserting a text block in the sequence and opening editing
		/// </summary>
		/// <param name="rect">outer rectangle of the block</param>
		public void InsertText(Rectangle rect)
		{
			ICommand command = CommandProcessor.CreateCommand("FunctionCharts.AddNewTextBlock", 1, 2);
			CommandProcessor.AddCommandObject(command, m_Sfc.CurrentSequencer);
			// Location and Size travel as two-element int arrays, the form AddNewTextBlock checks
			// for. Any other form falls back to the context-menu position and the default size.
			CommandProcessor.AddArgument(command, "Location", new int[] { rect.Location.X, rect.Location.Y });
			CommandProcessor.AddArgument(command, "Size", new int[] { rect.Size.Width, rect.Size.Height });
			CommandProcessor.SendCommand(command);
		}

		/// <summary>
		/// method to open a loupe for an element at the current position
		/// </summary>
		/// <param name="element">element which should open the loupe</param>
		public void OpenLoupe(IELElement element)
		{
			// to avoid a loupe in a loupe nothing happens in a loupe
		}

		#region internal

		/// <summary>
		/// retrieves the zoom-out-factor
		/// </summary>
		/// <returns>the zoom-out-factor</returns>
		private float GetZoomOutFactor()
		{
			// One zoom step is a factor of 0.9. From 1.0, zooming out gives 0.9 and zooming in
			// gives about 1.111.
			float zoomFactor = ((IEditorKernelBase)Editor).GetZoom() * (float)0.9;

			return (float)zoomFactor;
		}

		/// <summary>
		/// retrieves the zoom-in-factor
		/// </summary>
		/// <returns>the zoom-in-factor</returns>
		private float GetZoomInFactor()
		{
			float zoomFactor = ((IEditorKernelBase)Editor).GetZoom() / (float)0.9;

			return (float)zoomFactor;
		}

		public override float CheckZoomFactor(float zoomFactor)
		{
			// The percentage is truncated, so 4.009 becomes 400 and is returned unchanged, while
			// 4.5 becomes 450 and is clamped to 4.0.
			int zoomFactorInPercent = (int)(zoomFactor * 100);

			// zoom range is restricted to 20% - 400%
			if (zoomFactorInPercent > 400)
			{
				zoomFactor = (float)4.0;
			}
			else if (zoomFactorInPercent < 20)
			{
				zoomFactor = 0;
			}
			return zoomFactor;
		}

		/// <summary>
		/// retrieves the items for the state images
		/// </summary>
		/// <param name="state">the requested state</param>
		/// <returns>an image or null</returns>
		public IImageObject GetStateImage(SfcStateGlobals.State state)
		{
			// Only these three states show an image. Every other state returns null and does not
			// create the image set.
			switch (state)
			{
				case SfcStateGlobals.State.Run:
				case SfcStateGlobals.State.Stopped:
				case SfcStateGlobals.State.Error:
					{
						//the good ones
					}
					break;

				default:
					return null;
			}
			// The image set is created on the first request and released in Dispose, so each
			// editor holds at most one reference.
			if (m_StateImages == null)
			{
				m_StateImages = new StateImages();
			}
			return m_StateImages.GetAt(state);
		}

		public override string GetResourceName()
		{
			return typeof(SfcEditor).FullName;
		}

		#endregion internal

		#region eventhandler

		private void SfcSequenceChanged(object sender, EventArgs e)
		{
		}

		#endregion eventhandler

		#region mouse event managment

		/// <summary>
		/// method overload
		/// handles the mousedown event in the editors
		/// </summary>
		/// <param name="e">mouse event args</param>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		/// <summary>
		/// method overload
		/// handles the mouseup event in the editors
		/// </summary>
		/// <param name="e">mouse event args</param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		/// <summary>
		/// method overload
		/// handles the mousemove event in the editors
		/// </summary>
		/// <param name="e">mouse event args</param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		/// <summary>
		/// method overload
		/// handles the mousedoubleclick in the editors
		/// </summary>
		/// <param name="e">mouse event args</param>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
		}

		#endregion mouse event managment

		#region key event managment

		/// <summary>
		/// method overload
		/// handles the keydown event in the editors
		/// </summary>
		/// <param name="e">key event args</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		/// <summary>
		/// method overload
		/// used to make the arrow keys aviable for navigation?!
		/// </summary>
		/// <param name="keyData">the key passed</param>
		/// <returns>true if arrow key</returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// These keys are reported as input keys so they reach OnKeyDown. Windows Forms would
			// otherwise treat arrow keys as navigation between controls.
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Down:
				case Keys.Up:
				case Keys.Delete:
					{
						return true;
					}
			}
			return base.IsInputKey(keyData);
		}

		#endregion key event managment

		#region editor events

		private void Editor_InsertModeChanged(object sender, EventArgs e)
		{
			UpdateToolbar();
		}

		#endregion editor events

		#region accesors def

		/// <summary>
		/// property for the current sequence
		/// </summary>
		internal string GetSequence()
		{
			return m_Sequence;
		}

		/// <summary>
		/// enables setting a sequencer by the using the name as a string
		/// </summary>
		/// <param name="val">the name of the sequencer to set or a command</param>
		internal void SetSequence(object val)
		{
			string the_Resource;
			System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(SfcEditor));
			the_Resource = res.GetString("SequenceEditor");

			// spezielle Combo-Einträge
			if (val.ToString() == the_Resource)
			{
				SequenceEditor dialog = new SequenceEditor(m_Sfc.Sfc,this);
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// If the dialog is cancelled or returns no selection, m_Sequence keeps its
					// value, but the kernel below is still rebuilt.
					if (dialog.SelectedSequence != null)
					{
						m_Sequence = dialog.SelectedSequence;
					}
				}
			}
			else
			{
				m_Sequence = val.ToString();
			}


			if (Editor != null)
			{
				// The handler is moved from the old kernel to the new one. Otherwise the old
				// kernel would still call back into this view, and insert-mode changes of the new
				// kernel would not update the toolbar.
				this.Editor.InsertModeChanged -= new EventHandler(Editor_InsertModeChanged);
			}
			// The kernel is always built from m_Sfc.CurrentSequencer and initialized before the
			// handler is attached and the view is repainted.
			m_Editor = EditorProvider.GetSfcEditor(this, m_Sfc.CurrentSequencer, false, true);
			((IEditorKernelBase)Editor).Init();
			this.Editor.InsertModeChanged += new EventHandler(Editor_InsertModeChanged);

			Refresh();

			// Listeners are notified only after the new kernel is in place.
			OnSequenceChanged();
		}

		/// <summary>
		/// throw event for changed sequence
		/// </summary>
		private void OnSequenceChanged()
		{
			if (SequenceChanged != null)
			{
				SequenceChanged(this, new EventArgs());
			}
		}

		internal void AddSequence()
		{
			// The command is sent to the parent editor's command target rather than to this view,
			// with the chart as its only object.
			ICommand command = CommandProcessor.CreateCommand(CmdCreateSequence, 1, 0);
			command.CommandObjects = new List<object>(1);
			command.CommandObjects.Add(m_Sfc.Sfc);
			command.Arguments = new NameObjectCollection();

			IServiceProvider my = ParentEditor;
			command.CommandTarget = my.GetService(typeof(ICommandTarget)) as ICommandTarget;
			CommandProcessor.SendCommand(command);
		}

		#endregion accesors def

		private void CreateSequence()
		{
		}

		#region BackgroundAndScrollBarManagement

		/// <summary>
		/// Gets the description of the view and the place to insert graphical elements for the print layout
		/// </summary>
		/// <returns>ViewDescription</returns>
		protected override ViewDescription GetViewDescription()
		{
			return new ViewDescription("SfcEditor");
		}

		protected override string GetViewName()
		{
			return "SfcEditor";
		}

		/// <summary>
		/// The name of the format ID for this view
		/// </summary>
		/// <returns>type name</returns>
		protected override string GetContextMenuName()
		{
			return "Sfc";
		}

		public override Rectangle GetPageRect(int page)
		{
			return new Rectangle();
		}

		#endregion BackgroundAndScrollBarManagement

		#region CommandHandling

		/// <summary>
		/// method for executing the command CmdAddTextBlock;
		/// </summary>
		/// <param name="command">the manager of the command</param>
		private CommandReturnCodes AddNewTextBlock(ICommand command)
		{
			Point location = new Point();
			Size size = new Size();

			// position/size definiert (bei rubberband-selektion)
			object the_Object = command.Arguments["Location"];
			int[] position = the_Object as int[];
			// Without a two-element Location argument, the last context-menu position is used. X
			// below zero means no position is pending, and the command fails.
			if (position == null || position.Length != 2)
			{
				if (m_ContextMenuLocation.X < 0)
					return CommandReturnCodes.Failed;

				location = m_ContextMenuLocation;
				// The context-menu position is consumed here, so a second command without a new
				// menu position fails.
				m_ContextMenuLocation = new Point(-1, -1);
			}
			else
			{
				location = new Point(position[0], position[1]);
			}

			the_Object = command.Arguments["Size"];
			position = the_Object as int[];

			// position/size definiert (bei rubberband-selektion)
			if (position != null && position.Length == 2)
			{
				size = new Size(position[0], position[1]);
			}
			else
			{
				// This is the default size when no two-element Size argument comes with the
				// command.
				size = new Size(50, 14);
			}

			// The first command object must be the sequencer the block is created in. InsertText
			// passes m_Sfc.CurrentSequencer.
			ELSequencer logic = command.CommandObjects[0] as ELSequencer;
			CommonGlobals.FontInformation fontInfo = SfcGlobals.GetCommentFont();
			ObjectParams objectParams = new ObjectParams(DomainObjectIds.TextBlock.Type);
			objectParams.SetAttribute(DomainObjectIds.TextBlock.Attributes.Location, location);
			objectParams.SetAttribute(DomainObjectIds.TextBlock.Attributes.Size, size);
			objectParams.SetAttribute(DomainObjectIds.TextBlock.Attributes.BackColor, Color.LightYellow.ToArgb());
			objectParams.SetAttribute(DomainObjectIds.TextBlock.Attributes.TextColor, Color.Black.ToArgb());
			objectParams.SetAttribute(DomainObjectIds.TextBlock.Attributes.Alignment, StringAlignment.Center);
			objectParams.SetAttribute(DomainObjectIds.TextBlock.Attributes.Font, fontInfo.Name);
			objectParams.SetAttribute(DomainObjectIds.TextBlock.Attributes.FontSize, (int)fontInfo.Size);
			ICreationResult result = logic.DomainObject.CreateChild(objectParams);

			// A failed creation is reported as ExecutionFailed, unlike the Failed returned for a
			// missing location.
			if (((IEsResult)result).IsOK == false)
				return CommandReturnCodes.ExecutionFailed;

			return CommandReturnCodes.Handled;
		}

		#endregion CommandHandling

		#region DragNDrop

		public override bool GetClipboardObject(List<IEL> selectedObjects, out IDataObject dataObject, out DragDropEffects effects, Keys keys)
		{
			// together with BeginDrag logic objects get the possibility to add some objects to the dataObject for PasteRequests e.g.
			effects = DragDropEffects.None;
			IFormatterCache formaterCache = ClipboardService.CreateFormatterCache(Operation.OpDrag);

			foreach (IEL logicObject in selectedObjects)
			{
				IServiceProvider provider = logicObject;
				IClipboardSource source = provider.GetService(typeof(IClipboardSource)) as IClipboardSource;
				if (source != null)
				{
					// The effects of all selected objects are combined, so the drag offers every
					// effect any source allows. Objects without an IClipboardSource add nothing.
					effects = effects | source.DoBeginDrag(formaterCache);
				}
			}
			// The data object is taken out of the cache before Close. The view name and the flag
			// are added only when some source produced data.
			dataObject = formaterCache.Detach();

			if (dataObject != null)
			{
				// GetViewName supplies the view name stored with the drag data.
				dataObject.SetData("FunctionChartsView", GetViewName());
				// This marks the data as coming from a drag started in this view. GetPasteEffects
				// clears the flag on drag over, and Paste stops after the base call while the flag
				// is still true.
				dataObject.SetData("FunctionCharts.InitDragDrop", true);
			}
			formaterCache.Close();

			return dataObject != null;
		}


		/// <summary>
		/// determine which DropEffect is possible here
		/// </summary>
		/// <param name="obj"> the logic object</param>
		/// <param name="e"> the event args containing the dropped thing</param>
		/// <returns>DragDropEffects.Copy or .Move or .None</returns>
		public override DragDropEffects GetPasteEffects(IEL obj, ExtendedDragEventArgs e)
		{
			EL logic = obj as EL;
			object pasteTarget = logic.GetPasteTarget();

			// Clearing the flag here lets the following Paste get past its early return and
			// perform the drop.
			e.Data.SetData("FunctionCharts.InitDragDrop", false);

			IClipboardTarget target;
			IFormatterCache formaterCache;
			ViewDescription viewDescription = GetViewDescription();
			e.Effect = DragDropEffects.None;

			// The target writes its result into this copy, so its Effect is returned, not
			// e.Effect.
			DragEventArgs dragEventArgs = new DragEventArgs(e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect);

			target = logic.GetClipboardTarget();
			formaterCache = m_ClipboardService.CreateFormatterCache(e.Data);
			target.DoDragOver(pasteTarget, pasteTarget, dragEventArgs,
				formaterCache,
				PasteBehaviour.PasteCommand,
				MouseButton.MouseMove,
				viewDescription);

			return dragEventArgs.Effect;
		}

		/// <summary>
		/// do paste from dataObject at the point (x, y)
		/// </summary>
		/// <param name="obj"> the logic Object that becomes the drop</param>
		/// <param name="e"> the event args</param>
		public override void Paste(IEL obj, ExtendedDragEventArgs e)
		{
			EL logic = obj as EL;
			base.Paste(obj, e);

			object result = e.Data.GetData("FunctionCharts.InitDragDrop");
			// Only a stored true stops here. A missing flag or false continues with the drop.
			if (result is bool && (bool)result == true)
			{
				return;
			}

			ViewDescription viewDescription = GetViewDescription();
			NameObjectCollection arguments = new NameObjectCollection(1);

			// The offset is text in the form "x;y". With drop point (120, 80) and offset "20;10",
			// the argument becomes LocationOffset (100, 70). Non-numeric parts make
			// Convert.ToInt32 throw.
			string offSet = e.Data.GetData(CommonGlobals.ClipboardLocationOffset) as string;
			if (offSet != null)
			{
				string[] coords = offSet.Split(new char[] { ';' });
				// When the text has other than two parts, neither LocationOffset nor Location is
				// passed.
				if (coords.Length == 2)
				{
					arguments.Add("LocationOffset",
						new int[] { e.X - System.Convert.ToInt32(coords[0]),
									e.Y - System.Convert.ToInt32(coords[1]) });
				}
			}
			else
			{
				arguments.Add("Location", new int[] { e.X, e.Y });
			}

			DragEventArgs dragEventArgs = new DragEventArgs(e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect);

			object pasteTarget = logic.GetPasteTarget();
			IClipboardTarget target = logic.GetClipboardTarget();
			IFormatterCache formaterCache = m_ClipboardService.CreateFormatterCache(e.Data);
			target.DoDragDrop(pasteTarget, arguments, dragEventArgs,
				formaterCache,
				 PasteBehaviour.PasteCommand,
				 MouseButton.MouseMove,
				viewDescription);

			formaterCache.Close();
		}

		#endregion DragNDrop

		/// <summary>
		/// method for executing the command SetJumpTarget
		/// </summary>
		/// <param name="command">the manager of the command</param>
		/// <returns>Code indicating the effect</returns>
		private CommandReturnCodes SetJumpTarget(ICommand command)
		{
			// Exactly three objects are required: the jump, the target step and a boxed int index.
			// The third is unboxed before the type checks, so anything but an int throws
			// InvalidCastException.
			if (command.CommandObjects.Count != 3)
			{
				// must get the name of the jump and the new target
				return CommandReturnCodes.ExecutionFailed;
			}

			ELJump jump = command.CommandObjects[0] as ELJump;
			ELStep target = command.CommandObjects[1] as ELStep;
			int index = (int)command.CommandObjects[2];

			if (jump == null || target == null)
			{
				// must get the name of the jump and the new target
				return CommandReturnCodes.ExecutionFailed;
			}

			// The jump decides whether the index and target are acceptable. A refusal is reported
			// as ExecutionFailed.
			if (true == jump.SetTarget(index, target))
			{
				return CommandReturnCodes.Handled;
			}

			return CommandReturnCodes.ExecutionFailed;
		}

		/// <summary>
		/// method for executing the command SetLoopTarget
		/// </summary>
		/// <param name="command">the manager of the command</param>
		/// <returns>Code indicating the effect</returns>
		private CommandReturnCodes SetLoopTarget(ICommand command)
		{
			// Exactly two objects are required: the loop and the target step.
			if (command.CommandObjects.Count != 2)
			{
				// must get the name of the loop and the new target
				return CommandReturnCodes.ExecutionFailed;
			}

			ELLoop loop = command.CommandObjects[0] as ELLoop;
			ELStep target = command.CommandObjects[1] as ELStep;

			if (loop == null || target == null)
			{
				// must get the name of the loop and the new target
				return CommandReturnCodes.ExecutionFailed;
			}

			if (true == loop.SetTarget(target))
			{
				return CommandReturnCodes.Handled;
			}

			return CommandReturnCodes.ExecutionFailed;
		}

		#region IDataProvider Members

		public override object[] GetSubstructure(object contentProvidingObject, IDocumentationAttributes documentationAttributes)
		{
			return null;
		}

		#endregion

		/// <summary>
		/// Class with a collection of images for Sfc state display
		/// </summary>
		public class StateImages : IDisposable
		{
			/// <summary>
			/// This list is shared by every StateImages instance in the process. The list position
			/// is the lookup key, so entry n must be the image for the state whose integer value is
			/// n.
			/// </summary>
			private static List<DotNetImage> m_Images;
			/// <summary>
			/// This counts the live StateImages objects. The first one loads the images and the
			/// last Dispose releases them.
			/// </summary>
			private static int m_Instances = 0;

			#region Control

			/// <summary>
			/// Creates a StateImages object. If it is the first instance, the images are created from resources
			/// </summary>
			public StateImages()
			{
				// Only the first live instance loads the images. Once the count has dropped back
				// to zero, a new instance builds a fresh list, so images disposed earlier are not
				// handed out again.
				if (m_Instances == 0)
				{
					// the images are taken from the resources
					System.Resources.ResourceManager mngr = new System.Resources.ResourceManager(typeof(SfcEditor));
					m_Images = new List<DotNetImage>();
					// The order of these Add calls is the mapping GetAt uses. Inserting, removing
					// or reordering a line shifts every state after it to a different image.
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeIdle")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeRun")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeCompleted")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeHeld")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeAborted")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeStarting")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeCompleting")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeErrorCompleting")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeHolding")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeResuming")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeError")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeHeldError")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeResumingError")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeAborting")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeStopping")));
					m_Images.Add(new DotNetImage((Image)mngr.GetObject("BmpModeStopped")));
				}
				m_Instances++;
			}

			/// <summary>
			/// method declaration (simply decrements the number of StateImages)
			/// </summary>
			public void Dispose()
			{
				// Each instance must be disposed exactly once. A second call would decrement the
				// count on behalf of another instance and could release images that are still in
				// use.
				m_Instances--;
				if (m_Instances == 0)
				{
					foreach (DotNetImage dotNetImage in m_Images)
					{
						dotNetImage.Dispose();
					}
				}
			}

			/// <summary>
			/// method declaration
			/// </summary>
			/// <param name="state">requested state</param>
			/// <returns>requested image</returns>
			public DotNetImage GetAt(SfcStateGlobals.State state)
			{
				// This indexes by the enum's integer value. A state beyond the sixteen loaded
				// entries throws ArgumentOutOfRangeException.
				return m_Images[(int)state];
			}

			#endregion Control
		}
	}
}
