using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Private;
using Xunit;

namespace AutomationInterface.Tests
{
    public class WorkingContextTests
    {
        /// <summary>
        /// A working context on an exchange file, its objects read through the adapter mediator as the core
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

        /// <summary>
        /// Read-write transactions begun past the 256th in one session: the function-chart adapter's transaction in each
        /// (as the core hands it back) has an id of its own, so its commit or abort reaches that transaction, not an
        /// earlier one.
        /// </summary>
        [Fact]
        public void ReadWriteTransactionsPastThe256thKeepAdapterIdsOfTheirOwn()
        {
            var objects = (IAutomationObjectService)Exchange.Services.GetService(typeof(IAutomationObjectService));
            var transactions = new List<ITransaction>();
            var ids = new List<string>();
            for (int i = 0; i < 300; i++)
            {
                ITransaction transaction = new AutomationTransaction();
                Assert.Equal(ResultCode.OK, transaction.Begin(TransactionMode.ReadWrite));
                Transaction adapterTransaction = null;
                Assert.Equal(ResultCode.OK, objects.GetCurrentTransaction(transaction, AutomationObjectAddressType.Internal, ref adapterTransaction));
                ids.Add(Convert.ToBase64String(adapterTransaction.TransactionID));
                transactions.Add(transaction);
            }
            for (int i = 0; i < transactions.Count; i++)
                Assert.Equal(ResultCode.OK, i % 2 == 0 ? transactions[i].Commit() : transactions[i].Abort());
            Assert.Equal(transactions.Count, ids.Distinct().Count());
        }
    }
}
