using System.IO;
using Siemens.AutomationInterface.Logic.Interfaces;
using Xunit;

namespace AutomationInterface.Tests
{
    public class ExchangeFileTests
    {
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
    }
}
