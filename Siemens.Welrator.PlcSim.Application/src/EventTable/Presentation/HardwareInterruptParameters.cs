/*
 * Builds the three parameter rows shown under a hardware interrupt event: logical address, channel
 * and interrupt type. Each row pairs a value adapter with a comment adapter, both bound to the
 * same model and data access. All three rows share one clipboard source taken from the core
 * object's services. The rows are built once in the constructor and exposed through Parameters,
 * and Dispose releases those that are disposable.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class HardwareInterruptParameters : IEventParameters
    {
        private readonly HardwareInterrupt Model;
        private readonly IEventDataAccess DataAccess;
        private readonly IGridRow Parent;

        public HardwareInterruptParameters(HardwareInterrupt model, IEventDataAccess dataAccess, IGridRow parent)
        {
            Model = model;
            DataAccess = dataAccess;
            Parent = parent;
            // The fields must be assigned before this call, because CreateParameters reads Model,
            // DataAccess and Parent.
            Parameters = CreateParameters();
        }

        public IGridRow[] Parameters { get; }

        private IGridRow[] CreateParameters()
        {
            // Looked up once and handed to every row. If the service found is not an
            // IClipboardSource, the as cast gives null, and that null is what the rows receive.
            IClipboardSource source = DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource)) as IClipboardSource;
            // The logical address row takes a string parameter, while the channel and type rows
            // take integer parameters.
            var laddrRow = EventParameterRow.GetBuilder("EventTable.HardwareInterrupt.LaddrRow", MultiLanguage.Load(() => Resources.LaddrParameterName), Parent)
                .WithStringParameter(new HardwareInterruptLaddrAdapter(Model, DataAccess))
                .WithCommentAdapter(new HardwareInterruptLaddrCommentAdapter(Model, DataAccess))
                .AsClipboardSource(source)
                .Build();

            string channelNumberText = MultiLanguage.Load(() => Resources.IChannelParameterName).ToString();
            var iChannelRow = EventParameterRow.GetBuilder("EventTable.HardwareInterrupt.IChannelRow", channelNumberText, Parent)
                .WithIntegerParameter(new HardwareInterruptIChannelAdapter(Model, DataAccess))
                .WithCommentAdapter(new HardwareInterruptIChannelCommentAdapter(Model, DataAccess))
                .AsClipboardSource(source)
                .Build();

            string typeText = MultiLanguage.Load(() => Resources.HwInterruptTypeParameterName).ToString();
            var typeRow = EventParameterRow.GetBuilder("EventTable.HardwareInterrupt.TypeRow", typeText, Parent)
                .WithIntegerParameter(new HardwareInterruptTypeAdapter(Model, DataAccess))
                .WithCommentAdapter(new HardwareInterruptTypeCommentAdapter(Model, DataAccess))
                .AsClipboardSource(source)
                .Build();

            return new IGridRow[] { laddrRow, iChannelRow, typeRow };
        }

        public void Dispose()
        {
            // Only rows that implement IDisposable are disposed; the rest are skipped.
            foreach (var parameter in Parameters)
                (parameter as System.IDisposable)?.Dispose();
        }
    }
}
