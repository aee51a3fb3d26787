/*
 * Runs a modal Windows Forms wizard where the user chooses to export all charts, export selected
 * charts or import, then picks a file path, and the form closes with OK or Cancel. The current
 * page is kept in m_WizardPage. NextButton_Click and PreviousButton_Click move between pages by
 * hiding the panel being left, showing the one being entered and enabling or disabling the
 * navigation buttons. The chart tree is filled on the first visit to the selection page by calling
 * the GetCharts delegate, so that delegate has to be set before then. Once the form is closed,
 * SelectedAction, FileName and GetSelectedObjects read back what the user left in the controls.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

using AIServices = Siemens.Automation.AutomationInterface.AIServices;
using ACS = Siemens.Automation.CommonServices.CommonObjectIdService;

#endregion

namespace Siemens.Automation.AutomationInterface
{
	public class ExportImportWizard : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The start panel and the three page panels share the form, and which page is showing
        /// depends only on their Visible flags as set by the navigation handlers.
        /// </summary>
        private System.Windows.Forms.Panel startPanel;
        private System.Windows.Forms.Panel actionPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.RadioButton exportAllRadioButton;
        private System.Windows.Forms.Label importDescription;
        private System.Windows.Forms.Label exportAllDescription;
        private System.Windows.Forms.RadioButton importRadioButton;
        private System.Windows.Forms.RadioButton exportPartialRadioButton;
        private System.Windows.Forms.Label exportPartialDescription;

        private System.Windows.Forms.Panel exportObjectSelectionPanel;
        private System.Windows.Forms.TreeView objectTree;
        private System.Windows.Forms.Label chartSelectionLabel;

        private System.Windows.Forms.Panel exportFileSelectionPanel;
        private System.Windows.Forms.Label exportFileSelectionLabel;
        private System.Windows.Forms.Button exportBrowseButton;
        private System.Windows.Forms.ComboBox exportFilePath;

        private System.Windows.Forms.Panel importFileSelectionPanel;
        private System.Windows.Forms.Button importBrowseButton;
        private System.Windows.Forms.ComboBox importFilePath;
        private System.Windows.Forms.Label importFileSelectionLabel;

        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;

        #region Properties

        /// <summary>
        /// The default value of a WizardPage field is Start, so a new form's m_WizardPage is
        /// treated as the start page until Next is pressed.
        /// </summary>
        public enum WizardPage
        {
            Start,
            ExportObjectSelection,
            ExportFileSelection,
            ImportFileSelection,
        };

        /// <summary>
        /// Set by the browse handlers and, on Finish, from the path box of the current file page.
        /// Export and import share it, so it holds the path chosen last.
        /// </summary>
        public string FileName { get; internal set; }

        /// <summary>
        /// Called once, when the partial-export page is first entered. If the delegate is null or
        /// returns null, the tree holds only its empty root folder.
        /// </summary>
        public Func<IEnumerable<IDomainObject>> GetCharts { get; internal set; }

        #endregion

        #region Constructor/Dispose

        public ExportImportWizard()
        {
            InitializeComponent();
        }

        #endregion

        #region Actions

        /// <summary>
        /// Maps the checked radio button to an action. The radio buttons share startPanel, so
        /// Windows Forms lets at most one of them be checked at a time.
        /// </summary>
        public AIServices.Action SelectedAction()
        {
            // The debug flag is checked first, so Display wins over whatever radio button is
            // checked.
            if (m_Debug)
            {
                return AIServices.Action.Display;
            }

            if (exportAllRadioButton.Checked)
            {
                return AIServices.Action.ExportAll;
            }

            if (exportPartialRadioButton.Checked)
            {
                return AIServices.Action.ExportSelective;
            }

            if (importRadioButton.Checked)
            {
                return AIServices.Action.Import;
            }

            // This is reached only when no radio button is checked, for example if the wizard was
            // cancelled on the start page before a choice was made.
            return AIServices.Action.None;
        }

        #endregion

        #region Tree Functions

        /// <summary>
        /// Stays null until CreateObjectTree runs, and NextButton_Click uses that null to tell
        /// whether the tree has been built yet.
        /// </summary>
        private TreeNode m_RootNode;

        /// <summary>
        /// Builds a two-level tree: one fixed root folder with a leaf for each non-null chart that
        /// the delegate returns.
        /// </summary>
        private void CreateObjectTree()
        {
            // Clearing first means calling this again gives a single fresh root instead of adding
            // a second one.
            objectTree.Nodes.Clear();

            m_RootNode = new TreeNode("FunctionCharts Folder");
            objectTree.Nodes.Add(m_RootNode);

            if (GetCharts == null)
            {
                return;
            }

            var charts = GetCharts();

            if (charts == null)
            {
                return;
            }

            foreach (IDomainObject chart in charts)
            {
                // Null entries are skipped, so the number of leaves can be smaller than the number
                // of items in the sequence.
                if (chart == null)
                {
                    continue;
                }

                // The Tag holds the chart object so GetSelectedObjects can get it back, and the
                // node text becomes that chart's key in the result.
                var node = new TreeNode(chart.Name) { Tag = chart };
                m_RootNode.Nodes.Add(node);
            }

            // TreeView.Sort orders sibling nodes by their text, so the charts are listed
            // alphabetically no matter what order the delegate returned them in.
            objectTree.Sort();
        }

        /// <summary>
        /// Returns the checked charts keyed by their displayed name. The result is empty if the
        /// tree was never built, because the tree then has no nodes.
        /// </summary>
        public IDictionary<string, IDomainObject> GetSelectedObjects()
        {
            var selectedObjects = new Dictionary<string, IDomainObject>();

            // Only a tree with exactly one root node is walked. The tree that CreateObjectTree
            // builds always has exactly one.
            if (objectTree.Nodes.Count != 1)
            {
                return selectedObjects;
            }

            TreeNode rootNode = objectTree.Nodes[0];
            AppendCheckedNodes(rootNode, selectedObjects);

            return selectedObjects;
        } // GetSelectedObjects()

        /// <summary>
        /// Walks the tree depth first and looks only at the children of the node passed in, so the
        /// root folder is never added, and its Tag is null in any case. Dictionary.Add throws if
        /// two checked charts have the same name.
        /// </summary>
        private void AppendCheckedNodes(TreeNode node, IDictionary<string, IDomainObject> selObjects)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Checked && (child.Tag is IDomainObject))
                {
                    selObjects.Add(child.Text, (IDomainObject)child.Tag);
                }

                AppendCheckedNodes(child, selObjects);
            }
        } // AppendCheckedNodes()

        #endregion

        #region Wizard Functions

        /// <summary>
        /// Controls how the Next, Previous and Finish handlers behave. Only those two navigation
        /// handlers change it.
        /// </summary>
        private WizardPage m_WizardPage;

        /// <summary>
        /// Handles the CheckedChanged event of the exportAllRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExportAllRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking a radio button raises this same event, so Next is enabled only by the
            // button that has just become checked.
            if (exportAllRadioButton.Checked)
            {
                nextButton.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the exportPartialRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExportPartialRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (exportPartialRadioButton.Checked)
            {
                nextButton.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the importRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ImportRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (importRadioButton.Checked)
            {
                nextButton.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the Click event of the previousButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void PreviousButton_Click(object sender, EventArgs e)
        {
            // Only the two file-selection pages enable Finish, so any step back turns it off
            // first.
            finishButton.Enabled = false;

            switch (m_WizardPage)
            {
                case WizardPage.ExportObjectSelection:
                    {
                        m_WizardPage = WizardPage.Start;

                        exportObjectSelectionPanel.Visible = false;
                        startPanel.Visible = true;

                        previousButton.Enabled = false;
                        nextButton.Enabled = true;
                    }
                    break;

                case WizardPage.ExportFileSelection:
                    {
                        exportFileSelectionPanel.Visible = false;

                        nextButton.Enabled = true;

                        // The way back from the export file page depends on the chosen mode.
                        // Export all skips the tree page and returns to the start page, and
                        // partial export returns to the tree page.
                        if (exportAllRadioButton.Checked)
                        {
                            m_WizardPage = WizardPage.Start;

                            startPanel.Visible = true;

                            previousButton.Enabled = false;
                        }
                        else if (exportPartialRadioButton.Checked)
                        {
                            m_WizardPage = WizardPage.ExportObjectSelection;

                            exportObjectSelectionPanel.Visible = true;
                        }
                    }
                    break;

                case WizardPage.ImportFileSelection:
                    {
                        m_WizardPage = WizardPage.Start;

                        importFileSelectionPanel.Visible = false;
                        startPanel.Visible = true;

                        previousButton.Enabled = false;
                        nextButton.Enabled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the Click event of the nextButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NextButton_Click(object sender, EventArgs e)
        {
            // Nothing happens on the file-selection pages because they are the last pages, where
            // Next is disabled.
            switch (m_WizardPage)
            {
                case WizardPage.Start:
                    {
                        startPanel.Visible = false;

                        if (exportAllRadioButton.Checked)
                        {
                            m_WizardPage = WizardPage.ExportFileSelection;

                            exportFileSelectionPanel.Visible = true;
                            previousButton.Enabled = true;
                            nextButton.Enabled = false;
                            // A path left in the box from an earlier visit enables Finish straight
                            // away. An empty box keeps it off until the user types or browses.
                            finishButton.Enabled = exportFilePath.Text != string.Empty;
                        }
                        else if (exportPartialRadioButton.Checked)
                        {
                            m_WizardPage = WizardPage.ExportObjectSelection;

                            exportObjectSelectionPanel.Visible = true;

                            previousButton.Enabled = true;
                            // On the first visit m_RootNode is null, so Next starts disabled, the
                            // tree is built, and ObjectTree_AfterCheck enables Next once a chart
                            // is checked. On later visits the tree is kept and Next is enabled
                            // right away.
                            nextButton.Enabled = m_RootNode != null;

                            if (m_RootNode == null)
                            {
                                CreateObjectTree();
                            }
                        }
                        else if (importRadioButton.Checked)
                        {
                            m_WizardPage = WizardPage.ImportFileSelection;

                            importFileSelectionPanel.Visible = true;
                            previousButton.Enabled = true;
                            nextButton.Enabled = false;
                            finishButton.Enabled = importFilePath.Text != string.Empty;
                        }
                    }
                    break;

                case WizardPage.ExportObjectSelection:
                    {
                        m_WizardPage = WizardPage.ExportFileSelection;

                        exportObjectSelectionPanel.Visible = false;
                        exportFileSelectionPanel.Visible = true;

                        // The file page is the last page, so Next is turned off there.
                        nextButton.Enabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the Click event of the finishButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void FinishButton_Click(object sender, EventArgs e)
        {
            // The text in the path box overrides the value set by a browse handler, so a path
            // typed after browsing is the one reported. On any other page FileName keeps its
            // previous value.
            if (m_WizardPage == WizardPage.ExportFileSelection)
            {
                FileName = exportFilePath.Text;
            }
            else if (m_WizardPage == WizardPage.ImportFileSelection)
            {
                FileName = importFilePath.Text;
            }

            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the Click event of the cancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The designer also gives cancelButton a DialogResult of Cancel and makes it the
            // form's CancelButton, so pressing Escape gives the same result.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Process the selection in objectTree.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void ObjectTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Changes of Checked made in code, including those in CheckChildNodes and
            // CheckIfAnyChecked, arrive with TreeViewAction.Unknown. Returning here stops those
            // changes from triggering this handler again.
            if (e.Node == null || e.Action == TreeViewAction.Unknown)
            {
                return;
            }

            // The children are updated first so that the parent check below sees their new state.
            CheckChildNodes(e.Node);

            // This always starts from the root, whichever node the user clicked, so both the
            // root's box and Next reflect the whole tree.
            nextButton.Enabled = CheckIfAnyChecked(m_RootNode);
        }

        /// <summary>
        /// Checks the child nodes.
        /// </summary>
        /// <param name="node">The node to be checked.</param>
        private void CheckChildNodes(TreeNode node)
        {
            // Copies the node's state to its direct children only. Each assignment raises
            // AfterCheck with an Unknown action, which the handler ignores, so the change goes no
            // deeper than one level, which is enough for this two-level tree.
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
            }
        } // CheckChildNodes()

        /// <summary>
        /// Checks if there is at least one checked node. If all child nodes are checked, the parent node will also be checked.
        /// </summary>
        /// <param name="node">The node to be checked.</param>
        /// <returns>True, if at least one node is checked.</returns>
        private bool CheckIfAnyChecked(TreeNode node)
        {
            // Recursively reports whether the node or any node below it is checked, and sets the
            // check of each node that has children to match whether all of its children are
            // checked. Example: with three charts, checking two leaves the root unchecked and
            // returns true. Checking the third then sets the root checked.
            bool isChecked = false;
            bool nodeSelected = true;

            if (node.Checked)
            {
                isChecked = true;
            }

            foreach (TreeNode child in node.Nodes)
            {
                // nodeSelected starts as true and stays true only if every child is checked.
                nodeSelected &= child.Checked;
                isChecked |= CheckIfAnyChecked(child);
            }

            // The Count guard stops leaves from being changed. For a leaf, nodeSelected stays
            // true, so without the guard every leaf would be checked.
            if (node.Nodes.Count > 0 && node.Checked != nodeSelected)
            {
                node.Checked = nodeSelected;
            }

            return isChecked;
        } // CheckIfAnyChecked()

        /// <summary>
        /// Handles the Click event of the exportBrowseButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExportBrowseButton_Click(object sender, EventArgs e)
        {
            // Assigning Text raises TextChanged, which enables Finish for a non-empty path.
            // Items.Add adds every path that is picked, repeats included, to the list of choices.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                exportFilePath.Text = saveFileDialog.FileName;
                exportFilePath.Items.Add(saveFileDialog.FileName);

                FileName = saveFileDialog.FileName;

                finishButton.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the Click event of the importBrowseButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ImportBrowseButton_Click(object sender, EventArgs e)
        {
            // Works like the export browse handler, but with the open dialog and the import path
            // box.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                importFilePath.Text = openFileDialog.FileName;
                importFilePath.Items.Add(openFileDialog.FileName);

                FileName = openFileDialog.FileName;

                finishButton.Enabled = true;
            }
        }

        /// <summary>
        /// Finish follows the path box as the user types. Only an empty box turns it off, so text
        /// made only of spaces still counts as a path.
        /// </summary>
        private void ExportFilePath_TextChanged(object sender, EventArgs e)
        {
            finishButton.Enabled = exportFilePath.Text != string.Empty;
        }

        private void ImportFilePath_TextChanged(object sender, EventArgs e)
        {
            finishButton.Enabled = importFilePath.Text != string.Empty;
        }

        #endregion

        #region Debug

        /// <summary>
        /// Once set, SelectedAction returns Display regardless of which radio button is checked.
        /// </summary>
        private bool m_Debug;

        /// <summary>
        /// Closes with OK, the same result as Finish, but leaves FileName unchanged.
        /// </summary>
        private void DebugButton_Click(object sender, EventArgs e)
        {
            m_Debug = true;

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        /// <summary>
        /// Disposes the designer's components container, if there is one, before the base form
        /// releases its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Siemens.Automation.AutomationInterface.ExportImportWizard));

            this.startPanel = new System.Windows.Forms.Panel();
            this.exportAllRadioButton = new System.Windows.Forms.RadioButton();

            this.importDescription = new System.Windows.Forms.Label();
            this.exportAllDescription = new System.Windows.Forms.Label();
            this.importRadioButton = new System.Windows.Forms.RadioButton();
            this.exportPartialRadioButton = new System.Windows.Forms.RadioButton();
            this.exportPartialDescription = new System.Windows.Forms.Label();

            this.exportObjectSelectionPanel = new System.Windows.Forms.Panel();
            this.chartSelectionLabel = new System.Windows.Forms.Label();
            this.objectTree = new System.Windows.Forms.TreeView();

            this.exportFileSelectionPanel = new System.Windows.Forms.Panel();
            this.exportFileSelectionLabel = new System.Windows.Forms.Label();
            this.exportFilePath = new System.Windows.Forms.ComboBox();
            this.exportBrowseButton = new System.Windows.Forms.Button();

            this.importFileSelectionPanel = new System.Windows.Forms.Panel();
            this.importFileSelectionLabel = new System.Windows.Forms.Label();
            this.importFilePath = new System.Windows.Forms.ComboBox();
            this.importBrowseButton = new System.Windows.Forms.Button();

            this.actionPanel = new System.Windows.Forms.Panel();
            this.previousButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();

            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();

            this.startPanel.SuspendLayout();
            this.exportObjectSelectionPanel.SuspendLayout();
            
            this.exportFileSelectionPanel.SuspendLayout();            
            this.importFileSelectionPanel.SuspendLayout();
            this.actionPanel.SuspendLayout();

            this.SuspendLayout();

            // startPanel
            resources.ApplyResources(this.startPanel, "startPanel");
            this.startPanel.Controls.Add(this.exportAllRadioButton);
            this.startPanel.Controls.Add(this.importDescription);
            this.startPanel.Controls.Add(this.exportAllDescription);
            this.startPanel.Controls.Add(this.importRadioButton);
            this.startPanel.Controls.Add(this.exportPartialRadioButton);
            this.startPanel.Controls.Add(this.exportPartialDescription);
            this.startPanel.Name = "startPanel";
	
            resources.ApplyResources(this.exportAllRadioButton, "exportAllRadioButton");
            this.exportAllRadioButton.Name = "exportAllRadioButton";
            this.exportAllRadioButton.TabStop = true;
            this.exportAllRadioButton.UseVisualStyleBackColor = true;
            this.exportAllRadioButton.CheckedChanged += new System.EventHandler(this.ExportAllRadioButton_CheckedChanged);

            //importDescription
            resources.ApplyResources(this.importDescription, "importDescription");
            this.importDescription.Name = "importDescription";

            // exportAllDescription
            resources.ApplyResources(this.exportAllDescription, "exportAllDescription");
            this.exportAllDescription.Name = "exportAllDescription";
            
            // importRadioButton
            resources.ApplyResources(this.importRadioButton, "importRadioButton");
            this.importRadioButton.Name = "importRadioButton";
            this.importRadioButton.TabStop = true;
            this.importRadioButton.UseVisualStyleBackColor = true;
            this.importRadioButton.CheckedChanged += new System.EventHandler(this.ImportRadioButton_CheckedChanged);

            // exportPartialRadioButton
            resources.ApplyResources(this.exportPartialRadioButton, "exportPartialRadioButton");
            this.exportPartialRadioButton.Name = "exportPartialRadioButton";
            this.exportPartialRadioButton.TabStop = true;
            this.exportPartialRadioButton.UseVisualStyleBackColor = true;
            this.exportPartialRadioButton.CheckedChanged += new System.EventHandler(this.ExportPartialRadioButton_CheckedChanged);
            
            // exportPartialDescription
            resources.ApplyResources(this.exportPartialDescription, "exportPartialDescription");
            this.exportPartialDescription.Name = "exportPartialDescription";

            // exportObjectSelectionPanel
            resources.ApplyResources(this.exportObjectSelectionPanel, "exportObjectSelectionPanel");
            this.exportObjectSelectionPanel.Controls.Add(this.chartSelectionLabel);
            this.exportObjectSelectionPanel.Controls.Add(this.objectTree);
            this.exportObjectSelectionPanel.Name = "exportObjectSelectionPanel";
		
            // chartSelectionLabel
            resources.ApplyResources(this.chartSelectionLabel, "chartSelectionLabel");
            this.chartSelectionLabel.Name = "chartSelectionLabel";

            // objectTree
            resources.ApplyResources(this.objectTree, "objectTree");
            this.objectTree.BackColor = System.Drawing.SystemColors.Control;
            this.objectTree.CheckBoxes = true;
            this.objectTree.Name = "objectTree";
            this.objectTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ObjectTree_AfterCheck);

            // exportFileSelectionPanel
            resources.ApplyResources(this.exportFileSelectionPanel, "exportFileSelectionPanel");
            this.exportFileSelectionPanel.Controls.Add(this.exportFileSelectionLabel);
            this.exportFileSelectionPanel.Controls.Add(this.exportFilePath);
            this.exportFileSelectionPanel.Controls.Add(this.exportBrowseButton);
            this.exportFileSelectionPanel.Name = "exportFileSelectionPanel";
	
            // exportFileSelectionLabel)
            resources.ApplyResources(this.exportFileSelectionLabel, "exportFileSelectionLabel");
            this.exportFileSelectionLabel.Name = "exportFileSelectionLabel";

            // exportFilePath
            resources.ApplyResources(this.exportFilePath, "exportFilePath");
            this.exportFilePath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.exportFilePath.FormattingEnabled = true;
            this.exportFilePath.Name = "exportFilePath";
            this.exportFilePath.TextChanged += new System.EventHandler(this.ExportFilePath_TextChanged);

            // exportBrowseButton
            resources.ApplyResources(this.exportBrowseButton, "exportBrowseButton");
            this.exportBrowseButton.Name = "exportBrowseButton";
            this.exportBrowseButton.UseVisualStyleBackColor = true;
            this.exportBrowseButton.Click += new System.EventHandler(this.ExportBrowseButton_Click);
           
            // importFileSelectionPanel
            resources.ApplyResources(this.importFileSelectionPanel, "importFileSelectionPanel");
            this.importFileSelectionPanel.Controls.Add(this.importFileSelectionLabel);
            this.importFileSelectionPanel.Controls.Add(this.importFilePath);
            this.importFileSelectionPanel.Controls.Add(this.importBrowseButton);
            this.importFileSelectionPanel.Name = "importFileSelectionPanel";
	
            // importFileSelectionLabel)
            resources.ApplyResources(this.importFileSelectionLabel, "importFileSelectionLabel");
            this.importFileSelectionLabel.Name = "importFileSelectionLabel";

            // importFilePath
            resources.ApplyResources(this.importFilePath, "importFilePath");
            this.importFilePath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.importFilePath.FormattingEnabled = true;
            this.importFilePath.Name = "importFilePath";
            this.importFilePath.TextChanged += new System.EventHandler(this.ImportFilePath_TextChanged);

            // importBrowseButton
            resources.ApplyResources(this.importBrowseButton, "importBrowseButton");
            this.importBrowseButton.Name = "importBrowseButton";
            this.importBrowseButton.UseVisualStyleBackColor = true;
            this.importBrowseButton.Click += new System.EventHandler(this.ImportBrowseButton_Click);
			
            // actionPanel
            resources.ApplyResources(this.actionPanel, "actionPanel");
            this.actionPanel.Controls.Add(this.previousButton);
            this.actionPanel.Controls.Add(this.nextButton);
            this.actionPanel.Controls.Add(this.finishButton);
            this.actionPanel.Controls.Add(this.cancelButton);
            this.actionPanel.Name = "actionPanel";
	
            // previousButton
            resources.ApplyResources(this.previousButton, "previousButton");
            this.previousButton.Name = "previousButton";
            this.previousButton.UseVisualStyleBackColor = true;
            this.previousButton.Click += new System.EventHandler(this.PreviousButton_Click);
		
            // nextButton
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.NextButton_Click);

            // finishButton
            resources.ApplyResources(this.finishButton, "finishButton");
            this.finishButton.Name = "finishButton";
            this.finishButton.UseVisualStyleBackColor = true;
            this.finishButton.Click += new System.EventHandler(this.FinishButton_Click);

            // cancelButton
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);

            // saveFileDialog
            this.saveFileDialog.DefaultExt = "zip";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");

            // openFileDialog
            this.openFileDialog.DefaultExt = "zip";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
			
            // ExportImportWizard
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;            
            this.Controls.Add(this.actionPanel);
            this.Controls.Add(this.startPanel);
            this.Controls.Add(this.exportFileSelectionPanel);
            this.Controls.Add(this.importFileSelectionPanel);
            this.Controls.Add(this.exportObjectSelectionPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportImportWizard";
            this.startPanel.ResumeLayout(false);
            this.startPanel.PerformLayout();
            this.exportObjectSelectionPanel.ResumeLayout(false);
            this.exportObjectSelectionPanel.PerformLayout();
            this.exportFileSelectionPanel.ResumeLayout(false);
            this.exportFileSelectionPanel.PerformLayout();
            this.importFileSelectionPanel.ResumeLayout(false);
            this.importFileSelectionPanel.PerformLayout();
            this.actionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		
        #endregion

    }
}
