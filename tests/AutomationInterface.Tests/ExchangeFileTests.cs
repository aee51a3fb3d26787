using System.IO;
using Siemens.AutomationInterface.Logic.Interfaces;
using Xunit;

namespace AutomationInterface.Tests
{
    public class ExchangeFileTests
    {
        static readonly DataExchangeModel Model = new DataExchangeModel() { Name = "FunctionCharts", Version = "1.0" };

        /// <summary>
        /// Exchange files: the objects a file holds exported into another file; the copy holds them, reads back
        /// as an import file, compares identical with its source and differs from a changed file.
        /// </summary>
        [Fact]
        public void ExportedObjectsReadBackAndCompare()
        {
            string source = Exchange.WriteFile("ExportSource.xml", "plant", "Add=1", "Mul=2");
            string copy = Path.Combine(Exchange.Folder, "ExportCopy.xml");
            Assert.Equal(ResultCode.OK, Exchange.DataExchange.SerializationService(Exchange.FileReference(source), Model, 0, copy, true));
            Assert.Equal(new[] { "Add", "Mul" }, Exchange.Blocks(copy));
            long filter;
            Assert.NotNull(Exchange.DataExchange.GetSelectedObjectsFromXMLFileService(Exchange.FileReference(copy), true, out filter));
            bool identical;
            Assert.Equal(ResultCode.OK, Exchange.DataExchange.ComparisonService(Exchange.FileReference(source), Exchange.FileReference(copy), Model, 0, "", true, false, out identical));
            Assert.True(identical);
            string changed = Exchange.WriteFile("ExportChanged.xml", "plant", "Add=1", "Mul=3");
            Assert.Equal(ResultCode.OK, Exchange.DataExchange.ComparisonService(Exchange.FileReference(source), Exchange.FileReference(changed), Model, 0, "", true, false, out identical));
            Assert.False(identical);
        }

        /// <summary>An import file that does not parse: reading its selection fails, and so does the import from it.</summary>
        [Fact]
        public void FileThatDoesNotParseIsRefused()
        {
            string file = Path.Combine(Exchange.Folder, "Broken.xml");
            File.WriteAllText(file, "<AutomationInterface><Object Name='unclosed'>");
            long filter;
            Assert.Null(Exchange.DataExchange.GetSelectedObjectsFromXMLFileService(Exchange.FileReference(file), true, out filter));
            bool identical;
            Assert.Equal(ResultCode.Error, Exchange.DataExchange.ComparisonService(Exchange.FileReference(file), Exchange.FileReference(file), new DataExchangeModel(), 0, "", true, false, out identical));
        }

        /// <summary>An object that does not exist (a file not there) is not exported.</summary>
        [Fact]
        public void MissingObjectIsNotExported()
        {
            string copy = Path.Combine(Exchange.Folder, "MissingCopy.xml");
            Assert.NotEqual(ResultCode.OK, Exchange.DataExchange.SerializationService(Exchange.FileReference(Path.Combine(Exchange.Folder, "NotThere.xml")), Model, 0, copy, true));
            Assert.False(File.Exists(copy));
        }
    }
}
