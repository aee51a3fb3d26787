/*
 * A sealed LayoutParser variant that keeps the schema file names and XML namespaces for versions
 * 1.0 and 2.0 of three documents: the derived layout, the derived block layout and the derived
 * parameter layout. It passes its reader and options straight to the base constructor. Its two
 * overrides defer to the base initialization first and, only when that succeeds, replace the
 * reported node set with a fixed one.
 */
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    sealed class DerivedLayoutParser : LayoutParser
    {
        // File version 1.0
        public const string DerivedLayoutSchemaFileV0100 = @"Siemens-Welrator-FunctionCharts-DerivedLayout-v1.0.xsd";
        public const string DerivedLayoutNamespaceV0100 = @"http://www.siemens.example/Welrator/FunctionCharts/2009/Editor/DerivedLayout";

        // File version 2.0
        public const string DerivedLayoutSchemaFileV0200 = @"Siemens-Welrator-FunctionCharts-DerivedLayout-v2.0.xsd";
        public const string DerivedLayoutNamespaceV0200 = @"http://www.siemens.example/Welrator/FunctionCharts/2017/Editor/DerivedLayout";

        public const string DerivedBlockLayoutSchemaFileV0100 = @"Siemens-Welrator-FunctionCharts-DerivedBlockLayout-v1.0.xsd";
        public const string DerivedBlockLayoutSchemaFileV0200 = @"Siemens-Welrator-FunctionCharts-DerivedBlockLayout-v2.0.xsd";
        public const string DerivedBlockLayoutNamespaceV0100 = @"http://www.siemens.example/Welrator/FunctionCharts/2009/Editor/DerivedBlockLayout";
        public const string DerivedBlockLayoutNamespaceV0200 = @"http://www.siemens.example/Welrator/FunctionCharts/2017/Editor/DerivedBlockLayout";

        public const string DerivedParameterLayoutSchemaFileV0100 = @"Siemens-Welrator-FunctionCharts-DerivedParameterLayout-v1.0.xsd";
        public const string DerivedParameterLayoutSchemaFileV0200 = @"Siemens-Welrator-FunctionCharts-DerivedParameterLayout-v2.0.xsd";
        public const string DerivedParameterLayoutNamespaceV0100 = @"http://www.siemens.example/Welrator/FunctionCharts/2009/Editor/DerivedParameterLayout";
        public const string DerivedParameterLayoutNamespaceV0200 = @"http://www.siemens.example/Welrator/FunctionCharts/2017/Editor/DerivedParameterLayout";

        public DerivedLayoutParser(LayoutReader reader, IList<String> options)
            : base(reader, options)
        { }

        /// <summary>
        /// If base header initialization fails, this returns false and keeps whatever read value
        /// the base produced. Otherwise read becomes ReadNodes.Header, whatever the base reported;
        /// that value is 7 (NormalColor | SelectionColor | Bounds).
        /// </summary>
        protected override bool InitHeader(XmlNode node, ref WEElementFactory.WEElementData data, out LayoutIO.ReadNodes read)
        {
            if (!base.InitHeader(node, ref data, out read))
                return false;

            read = ReadNodes.Header;
            return true;
        }

        /// <summary>
        /// The child area follows the same pattern: on success read becomes ReadNodes.ChildArea,
        /// value 31, which adds Alignment and Start to the header set.
        /// </summary>
        protected override bool InitChildrenArea(XmlNode node, ref WEElementFactory.WEElementData data, out LayoutIO.ReadNodes read)
        {
            if(!base.InitChildrenArea(node, ref data, out read))
                return false;
            read = ReadNodes.ChildArea;
            return true;
        }
    }
}
