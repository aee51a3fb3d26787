/*
 * Caching layer over a WinForms ImageList: each distinct ImageResource is rendered once as a 16x16
 * icon and appended, and later requests get the stored index back. EnableCaching hands out the
 * helper along with a disposable whose Dispose empties the index cache, while the images already
 * in the ImageList stay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal class ImageListHelper
    {
        public static IDisposable EnableCaching(ImageList imageList, out ImageListHelper instance)
        {
            var helper = new ImageListHelper(imageList);
            instance = helper;
            return OnDispose.Invoke(helper.Clear);
        }

        public int AddImage(ImageResource image)
        {
            // Invalid resources return -1 and are neither rendered nor cached.
            if (!image.IsValid)
                return -1;

            int result;
            if (m_ImageLookup.TryGetValue(image, out result)) return result;

            var icon = image.Icon(s_IconSize);
            result = AddToImageList(icon);
            m_ImageLookup.Add(image, result);
            return result;
        }

        private int AddToImageList(Icon icon)
        {
            m_ImageList.Images.Add(icon);
            // The new image is the last one, so its index is Count - 1. For example, on an empty
            // list the first image gets 0, and a repeat of an equal ImageResource returns 0 from
            // the lookup without adding anything.
            return m_ImageList.Images.Count - 1;
        }

        private void Clear()
        {
            m_ImageLookup.Clear();
        }

        private ImageListHelper(ImageList imageList)
        {
            m_ImageList = imageList;
        }

        private readonly ImageList m_ImageList;
        private readonly IDictionary<ImageResource, int> m_ImageLookup = new Dictionary<ImageResource, int>();
        private static readonly Size s_IconSize = new Size(16, 16);
    }
}
