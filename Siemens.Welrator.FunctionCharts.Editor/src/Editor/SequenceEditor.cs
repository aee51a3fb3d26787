/*
 * Shows a dialog that lists the names of the objects linked to the m_Sfc domain object and lets
 * the user add one through the owning SfcEditor. The constructor stores the domain object and the
 * editor, builds the controls and then fills the list. After each add, the editor does the work
 * and the list is rebuilt from the domain object, so it shows the current links rather than a
 * local copy. Closing sets an OK result, and the caller can then read SelectedSequence.
 */
using Siemens.Automation.ComponentFramework;
using Siemens.Automation.ComponentFramework.Forms;
using Siemens.Automation.TrendControl.Data;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	internal class SequenceEditor : Siemens.Automation.UI.Controls.Form
	{
		public String SelectedSequence
		{
			// Null when nothing is selected, otherwise the name that FillList stored for that
			// entry.
			get { return m_List.SelectedItem == null ? null : m_List.SelectedItem.ToString(); }
		}

		/// <summary>
		/// Source of the list entries; FillList queries its linked objects again on every refill.
		/// </summary>
		IDomainObject m_Sfc;
		SfcEditor m_Editor;

		private System.ComponentModel.IContainer components;
		private Siemens.Automation.UI.Controls.ListBox m_List;
		private Siemens.Automation.UI.Controls.Label label1;
		private Siemens.Automation.UI.Controls.Button AddSequence;
		private Siemens.Automation.UI.Controls.Button ModifySequence;
		private Siemens.Automation.UI.Controls.Button DeleteSequence;
		private Siemens.Automation.UI.Controls.Button CloseButton;

		public SequenceEditor(IDomainObject sfc, SfcEditor editor)
		{
			m_Sfc = sfc;
			m_Editor = editor;
			InitializeComponent();

			// Must follow InitializeComponent, which creates m_List; filling the list earlier
			// would dereference a null control.
			FillList();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initialisierung der Gui-Komponenten
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceEditor));
			this.m_List = new Siemens.Automation.UI.Controls.ListBox();
			this.label1 = new Siemens.Automation.UI.Controls.Label();
			this.AddSequence = new Siemens.Automation.UI.Controls.Button();
			this.ModifySequence = new Siemens.Automation.UI.Controls.Button();
			this.DeleteSequence = new Siemens.Automation.UI.Controls.Button();
			this.CloseButton = new Siemens.Automation.UI.Controls.Button();
			this.SuspendLayout();
			// 
			// m_List
			// 
			resources.ApplyResources(this.m_List, "m_List");
			this.m_List.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.m_List.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.m_List.DisplayContextMenu = true;
			this.m_List.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.m_List.FormattingEnabled = true;
			this.m_List.Name = "m_List";
			// 
			// label1
			// 
			this.label1.LabelLines = Siemens.Automation.UI.Controls.LabelLine.Double;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Windows8;
			this.label1.Style = Siemens.Automation.UI.Controls.LabelStyle.Level0;
			// 
			// AddSequence
			// 
			resources.ApplyResources(this.AddSequence, "AddSequence");
			this.AddSequence.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("AddSequence.IconDisabled")));
			this.AddSequence.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("AddSequence.IconDown")));
			this.AddSequence.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("AddSequence.IconNormal")));
			this.AddSequence.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("AddSequence.IconOver")));
			this.AddSequence.Name = "AddSequence";
			this.AddSequence.UseVisualStyleBackColor = false;
			this.AddSequence.Click += new System.EventHandler(this.AddSequence_Click);
			// 
			// ModifySequence
			// 
			resources.ApplyResources(this.ModifySequence, "ModifySequence");
			this.ModifySequence.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("ModifySequence.IconDisabled")));
			this.ModifySequence.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("ModifySequence.IconDown")));
			this.ModifySequence.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("ModifySequence.IconNormal")));
			this.ModifySequence.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("ModifySequence.IconOver")));
			this.ModifySequence.Name = "ModifySequence";
			this.ModifySequence.UseVisualStyleBackColor = false;
			// 
			// DeleteSequence
			// 
			resources.ApplyResources(this.DeleteSequence, "DeleteSequence");
			this.DeleteSequence.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("DeleteSequence.IconDisabled")));
			this.DeleteSequence.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("DeleteSequence.IconDown")));
			this.DeleteSequence.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("DeleteSequence.IconNormal")));
			this.DeleteSequence.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("DeleteSequence.IconOver")));
			this.DeleteSequence.Name = "DeleteSequence";
			this.DeleteSequence.UseVisualStyleBackColor = false;
			// 
			// CloseButton
			// 
			resources.ApplyResources(this.CloseButton, "Close");
			this.CloseButton.IconDisabled = ((System.Drawing.Bitmap)(resources.GetObject("Close.IconDisabled")));
			this.CloseButton.IconDown = ((System.Drawing.Bitmap)(resources.GetObject("Close.IconDown")));
			this.CloseButton.IconNormal = ((System.Drawing.Bitmap)(resources.GetObject("Close.IconNormal")));
			this.CloseButton.IconOver = ((System.Drawing.Bitmap)(resources.GetObject("Close.IconOver")));
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.UseVisualStyleBackColor = false;
			this.CloseButton.Click += new System.EventHandler(this.Close_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.DeleteSequence);
			this.Controls.Add(this.ModifySequence);
			this.Controls.Add(this.AddSequence);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_List);
			this.Name = "SequenceEditor";
			this.ResumeLayout(false);

		}

		#region Methoden

		/// <summary>
		/// Füllen der Liste mit sequenzen
		/// </summary>
		private void FillList()
		{
			// Cleared first so each refill rebuilds the list instead of appending duplicates; when
			// no collection comes back, the list stays empty.
			m_List.Items.Clear();
			// The collection is disposed by the using block once the names are copied, so the list
			// holds only strings and keeps no reference to the domain objects.
			using (IDomainObjectCollection sequences = m_Sfc.GetLinkedObjects(11501))
			{
				if (sequences == null)
					return;

				foreach (IDomainObject sequence in sequences)
				{
					m_List.Items.Add(sequence.Name);
				}
			}
		}

		/// <summary>
		/// OnClick Handler "Hinzufügen"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddSequence_Click(object sender, EventArgs e)
		{
			// Adding is delegated to the editor, which changes the links that FillList reads next.
			m_Editor.AddSequence();
			// Rebuilds the list so the new sequence appears; the previous selection is not kept.
			FillList();
		}

		/// <summary>
		/// OnClick Handler "Schließen"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Close_Click(object sender, EventArgs e)
		{
			// Set before Close so a caller using ShowDialog receives OK.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			// A form shown with ShowDialog is hidden rather than disposed by Close, so
			// SelectedSequence can still be read afterwards.
			Close();
		}
		
		#endregion

	}
}
