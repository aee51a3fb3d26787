using System;

using Siemens.Automation.UI.Services;
using Siemens.Automation.Basics.Browsing;

using IClipboardSource = Siemens.Automation.CommonServices.ClipboardService.IClipboardSource;
using IFormatterCache = Siemens.Automation.CommonServices.ClipboardService.IFormatterCache;

using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// A browsing context that disables delete operations.
    /// </summary>
    sealed class DomainDeleteBlockingContext 
        : DomainContext
        , IClipboardSource
    {
        /// <summary>
        /// Initializes a new instance of the DomainDeleteBlockingContext class.
        /// </summary>
        public DomainDeleteBlockingContext(IBrowsable representation, IBrowsable parent = null, string view = null, IBrowsable properties = null)
            : base(representation, parent, view, properties)
        { }

        /// <summary>
        /// Initializes a new instance of the DomainDeleteBlockingContext class.
        /// </summary>
        public DomainDeleteBlockingContext(object representation, object parent = null, string view = null, object properties = null)
            : base(representation, parent, view, properties)
        { }

        /// <summary>
        /// Gets a service object of the specified type.
        /// </summary>
        /// <param name="serviceType">The type of service object to get.</param>
        /// <returns>A service object of the specified type if it is available.</returns>
        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(DomainDeleteProvider))
            {
                // disable delete operations
                return null;
            }
            if (serviceType == typeof(IClipboardSource))
            {
                // own implementation to shadow the source context's implementation
                return this;
            }
            return base.GetService(serviceType);
        }

        #region IClipboardSource interface implementation
        /// <summary>
        /// Copy is allowed only when the wrapped context provides a clipboard source that can copy.
        /// </summary>
        bool IClipboardSource.CanCopy
        {
            get
            {
                var source = BaseSource();
                return source != null && source.CanCopy;
            }
        }

        bool IClipboardSource.CanCut
        {
            get { return false; } // cut not supported
        }

        DragDropEffects IClipboardSource.DoBeginDrag(IFormatterCache formatterCache)
        {
            var source = BaseSource();
            var effect = (source != null) ? source.DoBeginDrag(formatterCache) : DragDropEffects.None;
            // Move is removed from the allowed effects, so dragging from this view copies and
            // never removes the source, e.g. Copy|Move becomes Copy.
            return effect & ~DragDropEffects.Move;
        }

        /// <summary>
        /// byRef is passed through unchanged to the wrapped source.
        /// </summary>
        void IClipboardSource.ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            var source = BaseSource();
            if (source != null)
            {
                source.ProvideCopyData(formatterCache, byRef);
            }
        }

        void IClipboardSource.ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            // No cut
        }
        #endregion IClipboardSource interface implementation

        /// <summary>
        /// Asks the base context directly. this.GetService returns this object for
        /// IClipboardSource, so calling it here would recurse.
        /// </summary>
        private IClipboardSource BaseSource()
        {
            return (IClipboardSource)base.GetService(typeof(IClipboardSource));
        }
    }
}
