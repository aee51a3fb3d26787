/*
 * Holds the browsables that describe a domain view: the represented object, an optional parent, an
 * optional properties object and an optional view name kept as the View argument. It compares by
 * value across those four parts. It answers service requests for IDomainContext itself and
 * forwards all others to the representation.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class DomainContext : IDomainContext
    {
        public DomainContext(
                IBrowsable representation, IBrowsable parent = null, string view = null, IBrowsable properties = null)
        {
            ModelRepresentation = representation;
            ModelParent = parent;
            // Without a separate properties object, the representation doubles as the properties
            // source.
            ModelProperties = properties ?? representation;

            // Arguments stays null when no view is given, so consumers must handle a null
            // collection.
            if (view != null)
            {
                Arguments = new NameObjectCollection(1);
                Arguments["View"] = view;
            }
        }

        /// <summary>
        /// Convenience overload that turns each object into its IBrowsable service before
        /// delegating to the main constructor.
        /// </summary>
        public DomainContext(
                object representation, object parent = null, string view = null, object properties = null)
            : this(
                representation.GetService<IBrowsable>(),
                parent.GetService<IBrowsable>(),
                view,
                properties.GetService<IBrowsable>())
        {
        }

        public override bool Equals(object obj)
        {
            DomainContext other = obj as DomainContext;
            // The View argument is read with null-conditional access, so a context without a view
            // equals another only if that one has no view either.
            return other != null && Equals(ModelRepresentation, other.ModelRepresentation)
                                 && Equals(ModelParent, other.ModelParent)
                                 && Equals(ModelProperties, other.ModelProperties)
                                 && Equals(Arguments?["View"], other.Arguments?["View"]);
        }

        public override int GetHashCode()
        {
            // Hashing only the representation stays consistent with Equals, because equal contexts
            // always share an equal representation.
            return ModelRepresentation == null ? 0 : ModelRepresentation.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("DomainContext(Representation={0}, Parent={1}, Properties={2})",
                                 ModelRepresentation, ModelParent, ModelProperties);
        }

        /// <summary>
        /// Lets callers drop a context that has no representation, returning null instead of the
        /// context.
        /// </summary>
        public DomainContext IfValid()
        {
            return ModelRepresentation == null ? null : this;
        }

        // IDomainContext interface

        public IBrowsableCollection AdditionalModelContent 
        {
            get { return null; }
        }

        public NameObjectCollection Arguments { get; }

        public IBrowsableTypeInfo BrowsableType
        {
            get { return ModelRepresentation?.GetBrowsableType(); }
        }

        public NameObjectCollection MacroRecordingArguments
        {
            get { return null; }
        }

        public IBrowsableCollection ModelContent
        {
            get { return null; }
        }

        public IBrowsable ModelParent { get; }

        public IBrowsable ModelProperties { get; }

        public IBrowsable ModelRepresentation { get; }

        // IServiceProvider interface

        public virtual object GetService(Type serviceType)
        {
            if (serviceType == typeof(IDomainContext))
            {
                return this;
            }
            // Falls back to null when the representation does not implement IServiceProvider.
            return (ModelRepresentation as IServiceProvider)?.GetService(serviceType);
        }
    }
}
