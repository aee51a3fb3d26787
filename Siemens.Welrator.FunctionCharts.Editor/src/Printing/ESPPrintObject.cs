using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides the basic functions for the print file "EsPrintObject".
    /// </summary>
    abstract class ESPPrintObject : IDisposable
    {
        /// <summary>
        /// Gibt an, ob gedruckt werden soll
        /// </summary>
        protected bool m_MustPrint;
        /// <summary>
        /// Store the ES-Object bzw. Einheit zwischen
        /// </summary>
        protected IDomainObject m_PrintObject;
        /// <summary>
        /// Store the core-object bzw. Einheit zwischen
        /// </summary>
        protected ICoreObject m_CoreObject;

        /// <summary>
        /// Das TargetMeta
        /// </summary>
        protected ITargetMeta m_TargetMeta;

        /// <summary>
        /// Store the working context
        /// </summary>
        protected IWorkingContext m_WorkingContext;

        /// <summary>
        /// Gets the print element format string.
        /// </summary>
        /// <returns>the element header content</returns>
        public abstract string GetHeaderFormatString();

        /// <summary>
        /// Get PrintContent of a PrintObject.
        /// </summary>
        /// <param name="contentDocument">the return content</param>
        /// <param name="eventLogger">the event logger</param>
        /// <param name="caption">the element printing caption</param>
        public abstract void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption);

        /// <summary>
        /// Gibt an, ob gedruckt werden soll
        /// </summary>
        public virtual bool MustPrint
        {
            // Chart subclasses recompute this from the settings on every read. Program, trend view
            // and watch table objects return the value set in their constructors.
            get {
                return this.m_MustPrint;
            }
        }

        /// <summary>
        /// Liefert den Namen
        /// </summary>
        public string Name
        {
            get {
                // An empty name falls back to the parent's name, and then to "". A chart
                // partition, for example, takes the chart's name.
                if (this.m_PrintObject.Name.Length > 0)
                {
                    return this.m_PrintObject.Name;
                }
                if (this.m_PrintObject.GetParent() != null)
                {
                    return this.m_PrintObject.GetParent().Name;
                }
                return "";
            }
        }

        /// <summary>
        /// Liefert das DomainObject
        /// </summary>
        public IDomainObject DomainObject
        {
            get {
                return this.m_PrintObject;
            }
        }

        /// <summary>
        /// Liefert das ICoreObject
        /// </summary>
        public ICoreObject CoreObject
        {
            get {
                return this.m_CoreObject;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPrintObject"/> class.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="printObject">the element for printing</param>
        /// <param name="targetMeta">the target meta</param>
        public ESPPrintObject(IWorkingContext workingContext, object printObject, ITargetMeta targetMeta)
        {
            this.m_WorkingContext = workingContext;

            this.m_TargetMeta = targetMeta;

            // m_CoreObject is set only when the object passed in is an ICoreObject. Otherwise it
            // stays null while m_PrintObject may still be set.
            this.m_CoreObject = printObject as ICoreObject;
            // When the object does not map to a domain object, the function charts frame resolves
            // it as a resource. m_PrintObject may then be a resource object.
            this.m_PrintObject = Tools.MapToDomainObject(printObject);
            if (this.m_PrintObject == null)
            {
                IFunctionChartsFrame fcFrame = Tools.LoadFunctionChartsFrame(this.m_WorkingContext);
                this.m_PrintObject = fcFrame.GetResource(printObject);
            }
        }

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public virtual void Dispose()
        {
        }
    } // class ESPPrintObject
} // namespace
