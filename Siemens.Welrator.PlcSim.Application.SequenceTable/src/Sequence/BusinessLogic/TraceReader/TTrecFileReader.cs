/*
 * Loads a trace recording file into a list of TraceObject, one per signal, each filled with
 * timestamped sample values. Both constructors resolve a core context and the signal container
 * factory. If their input is null, the fields stay null and ImportContext returns null.
 * ImportContext reads the whole file into memory and lets the factory parse it into a signal
 * container. It then maps each signal to its column in the sample provider, walks every sample row
 * and appends values to the TraceObject with the matching address. Exceptions thrown by the
 * factory turn into a null result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.TechTrace.Editor.Interfaces.Presentation;
using Siemens.TechTrace.Editor.Interfaces.Sampling;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader
{
    public class TTrecFileReader
    {
        /// <summary>
        /// Loads the core context through the DLC manager. If that yields null, the factory is not
        /// fetched either, so ImportContext returns null.
        /// </summary>
        public TTrecFileReader(IWorkingContext context)
        {
            if (context == null)
            {
                return;
            }

            var coreContext = (ICoreContext)context.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");

            if (coreContext == null)
            {
                return;
            }

            CoreContext = coreContext;

            SignalContainerFactory = context.GetDlc<ISignalContainerFactory>(SignalContainerFactoryServiceId);
        }

        /// <summary>
        /// Takes the context and the factory from the sequence object itself.
        /// </summary>
        public TTrecFileReader(ICoreObject sequence)
        {
            if (sequence == null)
            {
                return;
            }

            CoreContext = sequence.Context;

            SignalContainerFactory = sequence.GetDlc<ISignalContainerFactory>(SignalContainerFactoryServiceId);
        }

        /// <summary>
        /// Service id under which the signal container factory is requested in both constructors.
        /// </summary>
        private const string SignalContainerFactoryServiceId = "Siemens.TechTrace.Editor.UserInterface.BusinessLogic.ViewModel.Presentation.SignalContainerFactory";

        private readonly ISignalContainerFactory SignalContainerFactory;
        private readonly ICoreContext            CoreContext;

        /// <summary>
        /// Any exception from the factory is swallowed and reported as null, which ImportContext
        /// passes on as a null result.
        /// </summary>
        private ISignalContainer CreateSignalContainer(string               name,
                                                       MultiLanguageString signalSourceType,
                                                       Stream               stream,
                                                       ICoreContext         context)
        {
            ISignalContainer signalContainer;

            try
            {
                signalContainer = SignalContainerFactory.CreateSignalContainer(stream, name, signalSourceType, context);
            }
            catch (Exception)
            {
                signalContainer = null;
            }

            return signalContainer;
        }

        /// <summary>
        /// The buffer is sized from the file length and filled by a single Read call while the
        /// stream is open.
        /// </summary>
        private static byte[] ReadTraceFile(string fileName)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                var buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                return buffer;
            }
        }

        /// <summary>
        /// One TraceObject per signal, in the enumeration order of Signals, with name and address
        /// but no data yet; null if either input is missing.
        /// </summary>
        private static List<TraceObject> CreateTraceObjects(ISignalContainer signalContainer,
                                                            ITraceSampleProvider sampleProvider)
        {
            if (signalContainer == null)
            {
                return null;
            }

            if (sampleProvider == null)
            {
                return null;
            }

            return signalContainer.Signals.Select(signal => new TraceObject(signal.Name, signal.Address)).ToList();
        }

        /// <summary>
        /// The first object with an equal address wins, so when two signals share an address, all
        /// values land on the first; returns null when none matches.
        /// </summary>
        private static TraceObject ReadTraceObject(IEnumerable<TraceObject> traceObjects, string address)
        {
            return traceObjects.FirstOrDefault(traceObject => traceObject.Address == address);
        }

        /// <summary>
        /// Builds an array parallel to Signals: entry k is the sample column of the k-th signal, or
        /// -1 when the provider has none. Signals A, B, C with B unknown give [iA, -1, iC].
        /// </summary>
        private static int[] ReadSignalIndexes(ISignalContainer signalContainer,
                                               ITraceSampleProvider sampleProvider)
        {
            if (signalContainer == null)
            {
                return null;
            }

            if (sampleProvider == null)
            {
                return null;
            }

            var indexes  = new int[signalContainer.Signals.Count()];
            var iterator = 0;
            foreach (var signal in signalContainer.Signals)
            {
                if (sampleProvider.TryGetSignalIndex(signal.SignalId, out var signalIndex))
                {
                    indexes[iterator] = signalIndex;
                }
                else
                {
                    indexes[iterator] = -1;
                }

                iterator++;
            }

            return indexes;
        }

        public List<TraceObject> ImportContext(string fileName)
        {
            if (SignalContainerFactory == null)
            {
                return null;
            }

            // Fixed name and source type handed to the factory together with the stream.
            var             name             = "name";
            MultiLanguageString signalSourceType = new MultiLanguageString("testString");


            // The file bytes are wrapped in a MemoryStream that is disposed when the import ends.
            using (Stream stream = new MemoryStream(ReadTraceFile(fileName)))
            {
                var signalContainer = CreateSignalContainer(name, signalSourceType, stream, CoreContext);

                if (signalContainer == null)
                {
                    return null;
                }

                var sampleProvider = signalContainer.SampleProvider;
                var traceSampleReaderSettings = new TraceSampleReaderSettings
                {
                    TreatGapsAsNaN = false
                };

                // The full int range is passed as the two bounds of the reader.
                using (var reader = sampleProvider.CreateReader(int.MinValue,
                                                                int.MaxValue,
                                                                traceSampleReaderSettings))
                {
                    // Indexes are computed once before the loop, so the per-row work is only
                    // lookups.
                    var signalIndexes = ReadSignalIndexes(signalContainer, sampleProvider);

                    var traceObjects = CreateTraceObjects(signalContainer, sampleProvider);

                    while (reader.Read())
                    {
                        var signalCounter = 0;
                        // The relative timestamp is divided by 1,000,000: 2,500,000 becomes 2.5,
                        // stored later as "2.5" through the invariant culture.
                        var timeStamp     = (double)reader.GetRelativeSampleTimeStamp() / 1000000;

                        // signalCounter moves in step with signalIndexes because both walk Signals
                        // in the same order.
                        foreach (var signal in signalContainer.Signals)
                        {
                            var signalIndex = signalIndexes[signalCounter];

                            // Signals marked -1 have no column in the provider and get no values.
                            if (signalIndex >= 0)
                            {
                                var sample = reader.GetValue(signalIndex);

                                if (sample != null)
                                {
                                    var traceObject = ReadTraceObject(traceObjects, signal.Address);

                                    if (traceObjects != null)
                                    {
                                        // Values are stored as text with a zero start offset and
                                        // the flag set to false.
                                        traceObject.AddData(new TraceValue(timeStamp.ToString(CultureInfo.InvariantCulture), sample.ToString(), TimeSpan.Zero, false));
                                    }
                                }
                            }

                            signalCounter++;
                        }
                    }

                    // Returned even when no row was read, in which case each object holds no data.
                    return traceObjects;
                }
            }
        }
    }
}
