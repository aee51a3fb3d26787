/*
 * A WinForms user control that lists each drive from Installer.InstallDrives with its total size,
 * free space, needed space, temporary space and remaining space, and marks drives that lack room.
 * The constructor builds the designer layout, adds the drive icon, then calls SetCostingSize(null,
 * 0) so the list shows every drive with zero requirements. Later calls to SetCostingSize with a
 * CostingSize rebuild all rows and recompute the InsufficientDiskSpace flag. The Column*
 * properties read and replace header texts by fixed column index, and HDDSpace does the same for
 * the label above the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    public class ListViewDriveInfos : UserControl
    {
        /// <summary>
        /// Cleared at the start of every SetCostingSize call and set to true when any row is marked
        /// red, so it reflects only the most recent call.
        /// </summary>
        bool m_InsufficientDiskSpace;

        public bool InsufficientDiskSpace
        {
            get { return m_InsufficientDiskSpace; }
        }

        /// <summary>
        /// Column indices follow the AddRange order in InitializeComponent: 0 drive, 1 size, 2
        /// free, 3 needed, 4 temporary, 5 remaining. When the checks fail, each getter here and
        /// below returns an empty string and each setter does nothing.
        /// </summary>
        public string ColumnDrive
        {
            get
            {
                if (lstDrives != null
                    && lstDrives.Columns != null
                    && lstDrives.Columns[0] != null)
                {
                    return lstDrives.Columns[0].Text;
                }
                return string.Empty;
            }
            set
            {
                if (lstDrives != null
                   && lstDrives.Columns != null
                   && lstDrives.Columns[0] != null)
                {
                    lstDrives.Columns[0].Text = value;
                }
            }
        }

        public string ColumnSize
        {
            get
            {
                if (lstDrives != null
                    && lstDrives.Columns != null
                    && lstDrives.Columns[0] != null)
                {
                    return lstDrives.Columns[1].Text;
                }
                return string.Empty;
            }
            set
            {
                if (lstDrives != null
                   && lstDrives.Columns != null
                   && lstDrives.Columns[0] != null)
                {
                    lstDrives.Columns[1].Text = value;
                }
            }
        }

        public string ColumnAvailable
        {
            get
            {
                if (lstDrives != null
                    && lstDrives.Columns != null
                    && lstDrives.Columns[0] != null)
                {
                    return lstDrives.Columns[2].Text;
                }
                return string.Empty;
            }
            set
            {
                if (lstDrives != null
                   && lstDrives.Columns != null
                   && lstDrives.Columns[0] != null)
                {
                    lstDrives.Columns[2].Text = value;
                }
            }
        }

        public string ColumnRequired
        {
            get
            {
                if (lstDrives != null
                    && lstDrives.Columns != null
                    && lstDrives.Columns[0] != null)
                {
                    return lstDrives.Columns[3].Text;
                }
                return string.Empty;
            }
            set
            {
                if (lstDrives != null
                   && lstDrives.Columns != null
                   && lstDrives.Columns[0] != null)
                {
                    lstDrives.Columns[3].Text = value;
                }
            }
        }

        public string ColumnTemp
        {
            get
            {
                if (lstDrives != null
                    && lstDrives.Columns != null
                    && lstDrives.Columns[0] != null)
                {
                    return lstDrives.Columns[4].Text;
                }
                return string.Empty;
            }
            set
            {
                if (lstDrives != null
                   && lstDrives.Columns != null
                   && lstDrives.Columns[0] != null)
                {
                    lstDrives.Columns[4].Text = value;
                }
            }
        }

        public string ColumnRemaining
        {
            get
            {
                if (lstDrives != null
                    && lstDrives.Columns != null
                    && lstDrives.Columns[0] != null)
                {
                    return lstDrives.Columns[5].Text;
                }
                return string.Empty;
            }
            set
            {
                if (lstDrives != null
                   && lstDrives.Columns != null
                   && lstDrives.Columns[0] != null)
                {
                    lstDrives.Columns[5].Text = value;
                }
            }
        }

        public string HDDSpace
        {
            get { return m_lblHDDSpace.Text; }
            set { m_lblHDDSpace.Text = value; }
        }

        /// <summary>
        /// Clears the list and adds one row per install drive. A null size leaves needed and
        /// temporary at zero. systemReservedMB is added only on the drive holding the system
        /// directory.
        /// </summary>
        public void SetCostingSize(CostingSize size, int systemReservedMB)
        {
            ListViewItem item = null;

            DriveInfo[] InstallDrives = Installer.InstallDrives;

            m_InsufficientDiskSpace = false;

            lstDrives.Items.Clear();

            // Compared below, ignoring case, with each drive name after its trailing backslash is
            // trimmed.
            string rootDriveSystemDir = CostingSize.GetRootDrive(Environment.SystemDirectory);

            foreach (DriveInfo di in InstallDrives)
            {
                // The trimmed name is the key for the RequiredSizes lookup and for the system
                // drive comparison.
                string drivename = di.Name.TrimEnd('\\');

                Int64 requiredSpace = 0;
                Int64 neededSpace = 0;
                Int64 temporarySpace = 0;
                Int64 drivesize = 0;
                Int64 availfreespace = 0;
                // A drive that cannot be queried shows zero size and free space. With zero free
                // space, any positive requirement marks it insufficient.
                try
                {
                    availfreespace = di.AvailableFreeSpace;
                    drivesize = di.TotalSize;
                }
                catch (IOException)
                {
                    availfreespace = 0;
                    drivesize = 0;
                }
                catch (UnauthorizedAccessException)
                {
                    availfreespace = 0;
                    drivesize = 0;
                }

                if ((size != null) && size.RequiredSizes.Contains(drivename))
                {
                    requiredSpace = 
                        size.RequiredSizes[drivename].Size;
                    // A negative required size skips the temporary size and becomes the needed
                    // value as it is. Example: required 500 MB and temp 200 MB give needed 700 MB.
                    if (requiredSpace >= 0)
                    {
                        temporarySpace = 
                            size.RequiredSizes[drivename].TempSize;
                        neededSpace = requiredSpace + temporarySpace;
                    }
                    else
                    {
                        neededSpace = requiredSpace;
                    }
                }

                // Requiring neededSpace > 0 keeps the reserve off a system drive the installation
                // does not use. The 1024L makes the multiplication 64-bit, so 100 MB adds
                // 104,857,600 bytes to both the temporary and needed columns.
                if (String.Compare(drivename, rootDriveSystemDir, StringComparison.OrdinalIgnoreCase) == 0 && neededSpace > 0)
                { //Windows reserves some space, we have to add it at the system HDD
                    temporarySpace += systemReservedMB * 1024L * 1024;  //MB -> Byte
                    neededSpace += systemReservedMB * 1024L * 1024;    //MB -> Byte
                }

                // Image index 0 is the drive icon that FillImageList adds.
                item = lstDrives.Items.Add(di.Name, 0);
                item.SubItems.Add(String.Format(new FileSizeFormatProvider(), "{0:fs1}", drivesize));
                item.SubItems.Add(String.Format(new FileSizeFormatProvider(), "{0:fs1}", availfreespace));
                item.SubItems.Add(String.Format(new FileSizeFormatProvider(), "{0:fs1}", neededSpace));
                item.SubItems.Add(String.Format(new FileSizeFormatProvider(), "{0:fs1}", temporarySpace));
                // Remaining subtracts only the required size, not the temporary space or the
                // reserve. Example: 10 GB free, 4 GB required and 1 GB temporary show 6 GB
                // remaining and 5 GB needed.
                item.SubItems.Add(String.Format(new FileSizeFormatProvider(), "{0:fs1}", availfreespace - requiredSpace));

                // A row is flagged only when the installer is initialized, not in record mode,
                // needed exceeds free and required is positive. Because of the last condition, a
                // drive whose needed value is only the system reserve is never flagged.
                if (Installer.IsInitialized && !Installer.CommandLine.RecordMode &&
                    neededSpace > availfreespace &&
                    requiredSpace > 0)
                {
                    m_InsufficientDiskSpace = true;
                    item.ForeColor = System.Drawing.Color.Red;
                }
            }
            this.lstDrives.Refresh();
        }

        public ListViewDriveInfos()
        {
            InitializeComponent();

            // Adds the icon before the first rows are created so that index 0 resolves.
            this.FillImageList();

            // Fills the list with drives and zero requirements before any costing data exists.
            SetCostingSize(null, 0);
        }

        private void FillImageList()
        {
            // As the first image added, this icon takes index 0, the index SetCostingSize passes
            // to Items.Add.
            this.ImageList1.Images.Add("0", global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Drive);
        }

        internal void AlignControls()
        {
            if (lstDrives != null && lstDrives.Columns != null)
            {
            }
        }

        #region local control definitions
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.ListView lstDrives;
        internal System.Windows.Forms.ColumnHeader DriveName;
        internal System.Windows.Forms.ColumnHeader DiskSize;
        internal System.Windows.Forms.ColumnHeader DiskFree;
        internal System.Windows.Forms.ColumnHeader DiskNeed;
        internal System.Windows.Forms.ColumnHeader DiskLeave;
        internal System.Windows.Forms.ImageList ImageList1;
        internal System.Windows.Forms.ProgressBar ctlProgress;
        internal System.Windows.Forms.ColumnHeader DiskTemp;
        private System.Windows.Forms.Label m_lblHDDSpace;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// components owns ImageList1, which is created with this container, so disposing it
        /// releases the image list.
        /// </summary>
        [DebuggerNonUserCode]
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

        /// <summary>
        /// Designer layout with the label at the top, a hidden and disabled progress bar below it,
        /// and the anchored list filling the rest. The German header texts are defaults that
        /// callers can replace through the Column* properties.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lstDrives = new System.Windows.Forms.ListView();
            this.DriveName = new System.Windows.Forms.ColumnHeader();
            this.DiskSize = new System.Windows.Forms.ColumnHeader();
            this.DiskFree = new System.Windows.Forms.ColumnHeader();
            this.DiskNeed = new System.Windows.Forms.ColumnHeader();
            this.DiskTemp = new System.Windows.Forms.ColumnHeader();
            this.DiskLeave = new System.Windows.Forms.ColumnHeader();
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.ctlProgress = new System.Windows.Forms.ProgressBar();
            this.m_lblHDDSpace = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lstDrives
            // 
            this.lstDrives.AccessibleName = "DiskCostDriveInfo";
            this.lstDrives.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDrives.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstDrives.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.DriveName,
            this.DiskSize,
            this.DiskFree,
            this.DiskNeed,
            this.DiskTemp,
            this.DiskLeave});
            this.lstDrives.FullRowSelect = true;
            this.lstDrives.Location = new System.Drawing.Point(0, 24);
            this.lstDrives.Margin = new System.Windows.Forms.Padding(0);
            this.lstDrives.Name = "lstDrives";
            this.lstDrives.Size = new System.Drawing.Size(494, 157);
            this.lstDrives.SmallImageList = this.ImageList1;
            this.lstDrives.TabIndex = 0;
            this.lstDrives.UseCompatibleStateImageBehavior = false;
            this.lstDrives.View = System.Windows.Forms.View.Details;
            // 
            // DriveName
            // 
            this.DriveName.Text = "Laufwerk";
            this.DriveName.Width = 63;
            // 
            // DiskSize
            // 
            this.DiskSize.Text = "Größe";
            this.DiskSize.Width = 70;
            // 
            // DiskFree
            // 
            this.DiskFree.Text = "Verfügbar";
            this.DiskFree.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.DiskFree.Width = 87;
            // 
            // DiskNeed
            // 
            this.DiskNeed.Text = "Benötigt";
            this.DiskNeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.DiskNeed.Width = 87;
            // 
            // DiskTemp
            // 
            this.DiskTemp.Text = "Davon temporär";
            this.DiskTemp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.DiskTemp.Width = 100;
            // 
            // DiskLeave
            // 
            this.DiskLeave.Text = "Verbleibend";
            this.DiskLeave.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.DiskLeave.Width = 87;
            // 
            // ImageList1
            // 
            this.ImageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ImageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ctlProgress
            // 
            this.ctlProgress.AccessibleName = "DiskCostProgressBar";
            this.ctlProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlProgress.BackColor = System.Drawing.SystemColors.Window;
            this.ctlProgress.Enabled = false;
            this.ctlProgress.Location = new System.Drawing.Point(0, 14);
            this.ctlProgress.Margin = new System.Windows.Forms.Padding(0);
            this.ctlProgress.Name = "ctlProgress";
            this.ctlProgress.Size = new System.Drawing.Size(494, 10);
            this.ctlProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.ctlProgress.TabIndex = 1;
            this.ctlProgress.Visible = false;
            // 
            // m_lblHDDSpace
            // 
            this.m_lblHDDSpace.AutoSize = true;
            this.m_lblHDDSpace.Location = new System.Drawing.Point(-3, 5);
            this.m_lblHDDSpace.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this.m_lblHDDSpace.Name = "m_lblHDDSpace";
            this.m_lblHDDSpace.Size = new System.Drawing.Size(100, 15);
            this.m_lblHDDSpace.TabIndex = 2;
            this.m_lblHDDSpace.Text = "m_lblHDDSpace";
            // 
            // ListViewDriveInfos
            // 
            this.AccessibleName = "ContainerDiskCostInfo";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_lblHDDSpace);
            this.Controls.Add(this.ctlProgress);
            this.Controls.Add(this.lstDrives);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ListViewDriveInfos";
            this.Size = new System.Drawing.Size(494, 181);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
