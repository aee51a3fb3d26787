/*
 * Shows a modal browser with setup units on the right, features at the top left and product
 * languages at the bottom left, all filled on Load from Installer. Selecting a setup unit
 * highlights the items found three Containers levels below it in the features grid. Selecting a
 * feature highlights the items found three Parts levels below it, through satisfied conditions
 * only, in the setup units grid. Each selection clears the highlight in its own grid and the
 * selection in the other. Escape closes the form, and right-clicking the setup units grid shows
 * the install order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Gui.Controls;

namespace Siemens.Automation.Setup.Sia.Gui
{
	public class frmSetupUnits : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer ctlSplitVert;
        private GridInstallableItems grdSetupUnits;
		private System.Windows.Forms.SplitContainer ctlSplitHoriz;
		private Siemens.Automation.Setup.Gui.Controls.GridInstallableItems grdFeatures;
		private Siemens.Automation.Setup.Gui.Controls.GridInstallableItems grdLanguages;
	
		public frmSetupUnits()
		{
			InitializeComponent();
			// KeyPreview lets Escape reach frmSetupUnits_KeyUp whichever grid has focus.
			KeyPreview = true;
			Load+=new EventHandler(frmSetupUnits_Load);
			KeyUp+=new KeyEventHandler(frmSetupUnits_KeyUp);
			
			// Only the features and setup units grids react to selection; the languages grid only
			// displays items.
			grdFeatures.SelectedItemChanged+=new EventHandler<SiaEventArgs<InstallableItem>>(grdFeatures_SelectedItemChanged);
			grdSetupUnits.SelectedItemChanged+=new EventHandler<SiaEventArgs<InstallableItem>>(grdSetupUnits_SelectedItemChanged);
			grdSetupUnits.MouseUp+=new MouseEventHandler(grdSetupUnits_MouseUp);
		}

		private void grdSetupUnits_MouseUp(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Right )
			{
				// A new menu is built on every right-click and shown at the cursor, converted to
				// the grid's coordinates.
				ContextMenu cm = new ContextMenu();
				MenuItem mi = new MenuItem();
				mi.Text = "Show install order";
				mi.Click +=new EventHandler(this.OnShowInstallOrder_Click);
				cm.MenuItems.Add(mi);
				cm.Show(this.grdSetupUnits,grdSetupUnits.PointToClient(MousePosition));
			}
		}

		private void OnShowInstallOrder_Click(Object sender, EventArgs e)
		{
			// Joins the install order with "->", so A, B, C shows as "A->B->C".
			List<string> listInstallOrder = new List<string>(Installer.ProductEnvironment.InstallOrder);
			MessageBox.Show(string.Join("->",listInstallOrder.ToArray()));
		}

		private void grdSetupUnits_SelectedItemChanged(object sender, SiaEventArgs<InstallableItem> e)
		{
			List<InstallableItem> oSetupUnitChildren = new List<InstallableItem>();
			
			// Collects only the items exactly three Containers levels below the selected item. An
			// item reached by several paths is added more than once.
			foreach(InstallableItem oSetupUnit in e.Argument.Containers)
			{
				foreach(InstallableItem oChild in oSetupUnit.Containers)
				{
					foreach(InstallableItem oItem in oChild.Containers)
					{
						oSetupUnitChildren.Add(oItem);
					}
				}

			
			}

			this.grdSetupUnits.ClearHighlight();
			this.grdFeatures.ClearSelection();
			this.grdFeatures.SetHighlightedItems(oSetupUnitChildren);
		}

		private void grdFeatures_SelectedItemChanged(object sender, SiaEventArgs<InstallableItem> e)
		{
			List<InstallableItem> oFeatureParts = new List<InstallableItem>();
			
			// A relation whose condition is not satisfied is skipped together with everything
			// below it; only third-level items are collected.
			foreach(InstallableItemRelation part1 in e.Argument.Parts)
			{
				if(!part1.IsConditionSatisfied)
					continue;
			
				foreach(InstallableItemRelation part2 in part1.Item.Parts)
				{
					if(!part2.IsConditionSatisfied)
						continue;

					foreach(InstallableItemRelation part3 in part2.Item.Parts)
					{
						if(!part3.IsConditionSatisfied)
							continue;

						oFeatureParts.Add(part3.Item);
					}
				}

			
			}

			this.grdFeatures.ClearHighlight();		
			this.grdSetupUnits.ClearSelection();
			this.grdSetupUnits.SetHighlightedItems(oFeatureParts);	
		}

		/// <summary>
		/// Looks one Parts level deep and skips duplicates with Contains. A null or empty
		/// parentItems passes an empty list to the grid.
		/// </summary>
		private void SetPartsHighlight( List<InstallableItem> parentItems, GridInstallableItems gridForHighlighting)
		{
			List<InstallableItem> listPartItems = new List<InstallableItem>();

			if(parentItems != null && parentItems.Count > 0 )
			{

				foreach(InstallableItem item in parentItems)
				{
					foreach(InstallableItemRelation itemPart in item.Parts)
					{
						//Add part only if they are not already added
						if(!listPartItems.Contains(itemPart.Item))
						{
							listPartItems.Add(itemPart.Item);
						}
					}
				}

			}

			gridForHighlighting.SetHighlightedItems(listPartItems);
		}

        #region "Skin .Net form stuff"

            private void frmSetupUnits_KeyUp(object sender, KeyEventArgs e)
            {
                if(e.KeyCode == Keys.Escape)
                    Close();
            }

			private void frmSetupUnits_Load(object sender, EventArgs e)
			{
                // Each grid gets its items together with a title string.
                grdSetupUnits.SetItems(Installer.ProductEnvironment.SetupUnits, "Setup Units");

				InstallableItemList langItems = new InstallableItemList();
				foreach(ProductLanguage iterLang in Installer.ProductLanguages)
				{
					langItems.Add(iterLang);
				}
				grdLanguages.SetItems(langItems, "Product Languages");

				
                InstallableItemList featureList = new InstallableItemList();
				foreach(Product itemProduct in Installer.ProductEnvironment.Products)
				{
					foreach(ProductFeature feature in itemProduct.Features)
					{
						// Each feature is added with a name made of the product code, "_" and the
						// feature name, e.g. product P1 and feature Core give "P1_Core", so equal
						// feature names in different products differ.
						featureList.Add(feature, itemProduct.ProductCode + "_" + feature.Name);
					}
				}
				grdFeatures.SetItems(featureList,"Features");
			}

        #endregion

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose( bool disposing )
            {
                if( disposing )
                {
                    if(components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose( disposing );
            }

            #region Windows Form Designer generated code
            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
			this.ctlSplitVert = new System.Windows.Forms.SplitContainer();
			this.ctlSplitHoriz = new System.Windows.Forms.SplitContainer();
			this.grdFeatures = new Siemens.Automation.Setup.Gui.Controls.GridInstallableItems();
			this.grdLanguages = new Siemens.Automation.Setup.Gui.Controls.GridInstallableItems();
			this.grdSetupUnits = new Siemens.Automation.Setup.Gui.Controls.GridInstallableItems();
			this.ctlSplitVert.Panel1.SuspendLayout();
			this.ctlSplitVert.Panel2.SuspendLayout();
			this.ctlSplitVert.SuspendLayout();
			this.ctlSplitHoriz.Panel1.SuspendLayout();
			this.ctlSplitHoriz.Panel2.SuspendLayout();
			this.ctlSplitHoriz.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlSplitVert
			// 
			this.ctlSplitVert.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlSplitVert.Location = new System.Drawing.Point(0, 0);
			this.ctlSplitVert.Name = "ctlSplitVert";
			// 
			// ctlSplitVert.Panel1
			// 
			this.ctlSplitVert.Panel1.Controls.Add(this.ctlSplitHoriz);
			// 
			// ctlSplitVert.Panel2
			// 
			this.ctlSplitVert.Panel2.Controls.Add(this.grdSetupUnits);
			this.ctlSplitVert.Size = new System.Drawing.Size(1008, 711);
			this.ctlSplitVert.SplitterDistance = 534;
			this.ctlSplitVert.TabIndex = 0;
			// 
			// ctlSplitHoriz
			// 
			this.ctlSplitHoriz.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlSplitHoriz.Location = new System.Drawing.Point(0, 0);
			this.ctlSplitHoriz.Name = "ctlSplitHoriz";
			this.ctlSplitHoriz.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// ctlSplitHoriz.Panel1
			// 
			this.ctlSplitHoriz.Panel1.Controls.Add(this.grdFeatures);
			// 
			// ctlSplitHoriz.Panel2
			// 
			this.ctlSplitHoriz.Panel2.Controls.Add(this.grdLanguages);
			this.ctlSplitHoriz.Size = new System.Drawing.Size(534, 711);
			this.ctlSplitHoriz.SplitterDistance = 452;
			this.ctlSplitHoriz.TabIndex = 0;
			// 
			// grdFeatures
			// 
			this.grdFeatures.AutoScroll = true;
			this.grdFeatures.AutoSize = true;
			this.grdFeatures.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grdFeatures.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdFeatures.Location = new System.Drawing.Point(0, 0);
			this.grdFeatures.Name = "grdFeatures";
			this.grdFeatures.Size = new System.Drawing.Size(534, 452);
			this.grdFeatures.TabIndex = 0;
			// 
			// grdLanguages
			// 
			this.grdLanguages.AutoScroll = true;
			this.grdLanguages.AutoSize = true;
			this.grdLanguages.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grdLanguages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdLanguages.Location = new System.Drawing.Point(0, 0);
			this.grdLanguages.Name = "grdLanguages";
			this.grdLanguages.Size = new System.Drawing.Size(534, 255);
			this.grdLanguages.TabIndex = 0;
			// 
			// grdSetupUnits
			// 
			this.grdSetupUnits.AutoScroll = true;
			this.grdSetupUnits.AutoSize = true;
			this.grdSetupUnits.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.grdSetupUnits.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdSetupUnits.Location = new System.Drawing.Point(0, 0);
			this.grdSetupUnits.Name = "grdSetupUnits";
			this.grdSetupUnits.Size = new System.Drawing.Size(470, 711);
			this.grdSetupUnits.TabIndex = 0;
			// 
			// frmSetupUnits
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(1008, 711);
			this.Controls.Add(this.ctlSplitVert);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSetupUnits";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Feature and SetupUnits Browser";
			this.ctlSplitVert.Panel1.ResumeLayout(false);
			this.ctlSplitVert.Panel2.ResumeLayout(false);
			this.ctlSplitVert.Panel2.PerformLayout();
			this.ctlSplitVert.ResumeLayout(false);
			this.ctlSplitHoriz.Panel1.ResumeLayout(false);
			this.ctlSplitHoriz.Panel1.PerformLayout();
			this.ctlSplitHoriz.Panel2.ResumeLayout(false);
			this.ctlSplitHoriz.Panel2.PerformLayout();
			this.ctlSplitHoriz.ResumeLayout(false);
			this.ResumeLayout(false);

            }
            #endregion
        }
    }
