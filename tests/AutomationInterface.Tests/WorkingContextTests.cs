using System.Linq;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Private;
using Xunit;

namespace AutomationInterface.Tests
{
    public class WorkingContextTests
    {
        /// <summary>
        /// Job 2: a working context on an exchange file, its objects read through the adapter mediator as the core
        /// calls it (the file's objects have no adapter of their own), and a transaction begun and committed with the
        /// adapters.
        /// </summary>
        [Fact]
        public void WorkingContextObjectsAndTransaction()
        {
            string file = Exchange.WriteFile("Context.xml", "plant", "Motor=1", "Pump=2");
            IDataExchangeService service = Exchange.DataExchange;
            AutomationObjectSmartPointer root;
            IAutomationWorkingContext context = service.OpenAutomationWorkingContextService(Exchange.FileReference(file), AutomationObjectScope.WholeWorkingContext, new DataExchangeModel(), 0, true, out root);
            Assert.True(context.WorkingContextID > 0);

            ITransaction transaction = new AutomationTransaction();
            Assert.Equal(ResultCode.OK, transaction.Begin(TransactionMode.Read));
            Assert.NotEqual(0, transaction.TransactionID);
            Assert.Equal("Program", service.GetTypeNameService(transaction, context, root, true));
            var children = service.GetChildObjectsService(transaction, context, root, true);
            Assert.Equal(new[] { "1", "2" }, children.Select(c => service.GetAttributeService(transaction, context, c, "Value", true)));
            Assert.Null(service.GetAttributeService(transaction, context, children[0], "Missing", true));
            Assert.Equal(ResultCode.OK, transaction.Commit());
            Assert.Equal(0, transaction.TransactionID);
            Assert.Equal(ResultCode.KeyNotFound, transaction.Commit());

            Assert.Equal(ResultCode.OK, context.Close(true));
            Assert.Equal(ResultCode.KeyNotFound, context.Close(true));
        }
    }
}
