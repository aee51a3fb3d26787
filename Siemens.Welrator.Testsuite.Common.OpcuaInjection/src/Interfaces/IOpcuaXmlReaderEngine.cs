/*
 * Reads a collection of xml file paths, together with a server interface, into a collection of
 * node file data.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    internal interface IOpcuaXmlReaderEngine
    {
        ICollection<INodeFileData> GetNodeFileDataFromXmlFiles(
            ICollection<string> filePaths, ServerInterface serverInterface);
    }
}
