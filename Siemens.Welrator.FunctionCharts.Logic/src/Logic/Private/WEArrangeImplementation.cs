/*
 * Adapts wiring editor arrange data to the arrange interfaces. ArrangeInformationImplementation
 * forwards margin, page size, rows and columns to the wrapped editor information.
 * ArrangeObjectImplementation forwards bounds, frame, background flag and location to one editor
 * object, and maps that object's business object to a related domain object. Its only state
 * besides the wrapped object is the two source and sink lists it owns.
 */
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.ES.Interfaces;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Adapter for the wiring editor arrange information. Setting Rows or Columns writes through to
    /// it.
    /// </summary>
    class ArrangeInformationImplementation : IArrangeInformation
    {
        /// <summary>
        /// Each property reads or writes this object directly, so nothing is cached in the adapter.
        /// </summary>
        WiringEditorArrangeInformation m_WEInformation;

        public ArrangeInformationImplementation(WiringEditorArrangeInformation weInfo)
        {
            m_WEInformation = weInfo;
        }

        public int MarginWidth
        {
            get { return m_WEInformation.MarginWidth; }
        }

        public System.Drawing.Size PageSize
        {
            get { return m_WEInformation.PageSize; }
        }

        public int Rows
        {
            get { return m_WEInformation.Rows; }
            set { m_WEInformation.Rows = value; }
        }

        public int Columns
        {
            get { return m_WEInformation.Columns; }
            set { m_WEInformation.Columns = value; }
        }
    }

    /// <summary>
    /// Adapter for one editor object; its Sources and Sinks belong to this adapter and are not read
    /// from the editor object.
    /// </summary>
    class ArrangeObjectImplementation : IArrangeObject
    {
        IWiringEditorArrangeObject m_WEObject;
        IList<IArrangeObject> m_Sources;
        IList<IArrangeObject> m_Sinks;

        /// <summary>
        /// Gives callers the wrapped editor object, for example to reach it from an arrange result.
        /// </summary>
        public IWiringEditorArrangeObject WEObject
        {
            get { return m_WEObject; }
        }
        public  ArrangeObjectImplementation(IWiringEditorArrangeObject weObject)
        {
            m_WEObject = weObject;
            // Sources and sinks start empty and are exposed as mutable lists for the caller to
            // fill.
            m_Sources = new List<IArrangeObject>();
            m_Sinks = new List<IArrangeObject>();
        }

        public Rectangle Bounds
        {
            get { return m_WEObject.Bounds; }
        }

        public Rectangle Frame
        {
            get { return m_WEObject.Frame; }
        }

        /// <summary>
        /// Recomputed on every read. An Invocation gives its callee and a ProgramInclusion gives
        /// its program. Any other object, or an unmapped one, gives null.
        /// </summary>
        public IDomainObject DomainObject
        {
            get
            {
                // A business object that maps to no domain object ends the lookup here.
                IDomainObject obj = Tools.MapToDomainObject(m_WEObject.BlObject);
                if(obj == null)
                {
                    return null;
                }
                switch(obj.GetObjectType().Id)
                {
                    case (int)BrowsableObjects.Invocation:
                        // The result is the object in the AssociatedVariable relation, not the
                        // invocation itself, and is null when that link is missing.
                        return obj.GetLinkedObject(DomainObjectIds.Invocation.Relations.AssociatedVariable);
                    case (int)BrowsableObjects.ProgramInclusion:
                        return obj.GetLinkedObject(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram);
                    default:
                        return null;
                }
            }
        }

        public bool BackgroundObject
        {
            get { return m_WEObject.BackgroundObject; }
        }

        public IList<IArrangeObject> Sources
        {
            get { return m_Sources; }
        }

        public IList<IArrangeObject> Sinks
        {
            get { return m_Sinks; }
        }

        public void SetLocation(Point location)
        {
            // The new location goes only to the editor object, so later Bounds and Frame reads
            // come from it.
            m_WEObject.SetLocation(location);
        }

        public override string ToString()
        {
            // Reads DomainObject up to twice, recomputing it each time.
            if(DomainObject == null)
            {
                // Objects without a related domain object are described by the text of their
                // business object.
                return "No relevant object " + m_WEObject.BlObject;
            }
            return DomainObject.Name;
        }
    }
}
