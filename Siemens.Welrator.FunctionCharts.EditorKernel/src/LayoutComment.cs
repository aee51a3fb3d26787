/*
 * Extends the edit-box layout object so that each data refresh also reloads a wallpaper image when
 * its file path changes and reads a gamma value from the element's properties.
 */
using System.IO;

using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElementFactory;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    internal class LayoutComment : LayoutEditBox
    {
        #region CONSTRUCTION/DISPOSAL

        // Standard constructor
        public LayoutComment(WEElementInternalData data) : base(data)
        {
        }

        // Dispose
        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion CONSTRUCTION/DISPOSAL

        #region PROTECTED FUNCTIONS

        // UpdateData
        protected override void UpdateData()
        {
            base.UpdateData();

            // special handling for background image and gamma value

            FileInfo newImageFile = GetProperty("FunctionCharts.WallpaperFile") as FileInfo;
            // A null file maps to an empty path, so staying without a file counts as no change,
            // while switching between no file and a file reloads the image and disposes the old
            // one first.
            string oldPath = (m_ImageFile == null) ? string.Empty : m_ImageFile.FullName;
            string newPath = (newImageFile == null) ? string.Empty : newImageFile.FullName;
            if (oldPath != newPath)
            {
                // image file name has changed => reload image and gamma value
                if (m_Image != null)
                {
                    m_Image.Dispose();
                }
                m_ImageFile = newImageFile;
                m_Image = m_Container.ParentEditor.App.CreateImageFromFile(m_ImageFile);
            }

            // update gamma value
            object gammaObj = GetProperty("FunctionCharts.WallpaperGamma");
            if (gammaObj is int)
            {
                int gammaInt = (int)gammaObj;
                // The property holds a percentage, so 150 becomes 1.5f; a non-int value leaves the
                // previous gamma in place.
                m_Gamma = gammaInt / 100.0f;
            }
        }

        #endregion PROTECTED FUNCTIONS


    }
}
