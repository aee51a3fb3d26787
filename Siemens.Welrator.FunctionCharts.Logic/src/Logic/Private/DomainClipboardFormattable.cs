/*
 * Places a domain object on the clipboard as a text common object id written into a CDATA section,
 * and names the factory type that resolves that id back into an object.
 */
using System;
using System.Xml;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class DomainClipboardFormattable : IClipboardFormattable
    {
        public DomainClipboardFormattable(IServiceProvider obj, string type)
        {
            Object = obj;
            Type = type;
        }

        public IServiceProvider Object { get; private set; }

        public string Type { get; private set; }

        public string ObjectResolver
        {
            // The resolver is given as a type name string, not as a type reference.
            get { return "Siemens.Welrator.FunctionCharts.Logic.DomainFactory"; }
        }

        public void Render(XmlWriter objectDescription)
        {
            var coids = Object.GetWorkingContext().LoadCommonObjectIdService();
            // The id is built component-GUID based and without editor data or assignment
            // information.
            const CommonObjectIdFormat coidFormat =
                CommonObjectIdFormat.WithoutEditorData |
                CommonObjectIdFormat.ComponentGuidBased |
                CommonObjectIdFormat.WithoutAssignment;
            CommonObjectId coid = coids.GetCommonObjectId(Object, coidFormat);
            objectDescription.WriteCData(coid.ToString());
        }
    }
}
