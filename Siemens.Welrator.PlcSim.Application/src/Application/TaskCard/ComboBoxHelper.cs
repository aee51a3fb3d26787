using System;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
	/// <summary>
	/// Helper class for a windows forms <see cref="ComboBox"/> that uses an ImageList.
	/// </summary>
	internal class ComboBoxHelper
	{
        /// <summary>
        /// Enables the image list caching.
        /// </summary>
        /// <param name="comboBox">The ComboBox to add a caching layer on its image list.</param>
        /// <param name="instance">The resulting instance, only valid if the result is not null.</param>
        public static IDisposable EnableResourceCaching([NotNull] ComboBox comboBox, out ComboBoxHelper instance)
		{
			if (comboBox == null)
				throw new ArgumentNullException(nameof(comboBox));

			// Caching is layered on the existing image list, so one must be assigned before this
			// call.
			if (comboBox.ImageList == null)
				throw new ArgumentException("ImageList of ComboBox must not be null.", nameof(comboBox));

			ImageListHelper helper;
			// The handle returned below wraps the caching handle from EnableCaching. instance
			// shares the helper that this handle controls.
			var disposable = ImageListHelper.EnableCaching(comboBox.ImageList, out helper);
			var result = new ComboBoxHelper(comboBox, helper);
			instance = result;
			return OnDispose.Dispose(disposable);
		}

		/// <summary>
		/// Adds an <paramref name="item"/> along with its <paramref name="image"/>.
		/// </summary>
		/// <param name="item">The item</param>
		/// <param name="image">The associated image</param>
		public void AddItem(object item, ImageResource image)
		{
			// The item is added first so its index exists before an image is linked. A negative
			// image index leaves the item without an image.
			var itemIndex = m_ComboBox.Items.Add(item);
			var imageIndex = m_ImageListHelper.AddImage(image);
			if (imageIndex >= 0)
			{
				m_ComboBox.AddImageToItem(imageIndex, itemIndex);
			}
		}

		private readonly ComboBox m_ComboBox;
		private readonly ImageListHelper m_ImageListHelper;

		/// <summary>
		/// Does no null checks. EnableResourceCaching validates the combo box and its image list
		/// before calling this.
		/// </summary>
		public ComboBoxHelper([NotNull] ComboBox comboBox, ImageListHelper imageListHelper)
		{
			m_ComboBox = comboBox;
			m_ImageListHelper = imageListHelper;
		}
	}
}
