using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common;
using Filter = Siemens.Automation.OMSPlus.Managed.Filter;
using Object = Siemens.Automation.OMSPlus.Managed.Object;

namespace Siemens.Welrator.PlcSim.VariableService.Failsafe
{
    /// <summary>
    /// Provides a set of datablock numbers that are failsafe datablocks in the current program.
    /// </summary>
    public class RuntimeFailsafeDataBlocks
    {
        private const uint BlockNumberAid = 2521;
        private const uint FlagsAid = 234;
        private const uint FailSafeFlag = 0x40000000;
        private readonly Common.Oms.OmsSession Oms;

        /// <summary>
        /// All failsafe datablock numbers found in the current program.
        /// </summary>
        public HashSet<long> FailSafeDbs = new HashSet<long>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeFailsafeDataBlocks"/> class.
        /// </summary>
        /// <param name="oms">OMS Session interface.</param>
        public RuntimeFailsafeDataBlocks(Common.Oms.OmsSession oms)
        {
            Oms = oms;
            // The set is rebuilt on every connect, so it always reflects the program of the latest
            // session. Before the first connect it is empty and every lookup answers false.
            Oms.Connected += Upload;
            // Connected only covers later connections, so an already open session is uploaded here.
            if (Oms.IsConnected())
                Upload();
        }

        private void Upload()
        {
            // Clear first so that numbers from a previously loaded program do not survive a
            // reconnect.
            FailSafeDbs.Clear();

            foreach (var failsafeDbNumber in LoadFailsafeDatablockNumbers())
            {
                FailSafeDbs.Add(failsafeDbNumber);
            }
        }

        private DisposableEnumerable<Object> UploadAllDatablocks()
        {
            var objectUploader = new Common.ObjectUploader(Oms.Current);
            // The filter handles are disposed as soon as this method returns.
            using (var typeFilterDisposables = Filters.CreateTypeFilter(new[] { new Rid(2574u) }).AsDisposable())
            {
                var omsRootDbRid = new Rid(3u);
                var omsError = new Error();

                return objectUploader.UploadWithoutErrorCheck(omsRootDbRid.RID, typeFilterDisposables.ToArray(), ref omsError);
            }
        }

        /// <summary>
        /// Determines whether the provided datablock number is monitored.
        /// </summary>
        /// <param name="db">The datablock number.</param>
        /// <returns>True if the datablock number is monitored.</returns>
        public bool IsFailsafeDataBlock(long db)
        {
            return FailSafeDbs.Contains(db);
        }

        private IEnumerable<int> LoadFailsafeDatablockNumbers()
        {
            ushort dbnum = 0;
            // The uploaded objects are disposed when the enumeration ends or is abandoned; Upload
            // consumes the whole sequence.
            using (var allDbs = UploadAllDatablocks())
            {
                var omsError = new Error();
                foreach (var dbObject in allDbs)
                {
                    var flags = Common.Oms.OmsBlob.ReadBitset32(dbObject, FlagsAid, ref omsError);
                    // A block is skipped if its failsafe flag is not set or its number cannot be
                    // read, so only flagged blocks with a readable number are yielded.
                    if (!flags.GetFlag(FailSafeFlag) ||
                        !Common.Oms.OmsBlob.ReadUInt16(dbObject, BlockNumberAid, out dbnum))
                    {
                        continue;
                    }

                    yield return dbnum;
                }
            }
        }
    }
}
