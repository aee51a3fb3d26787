/*
 * Keeps a table of chart id states for one chart container and hands those ids out to programs.
 * The table is a byte array stored under "ChartIdArray" in custom attribute set 701 of the
 * container. OnCreateChartContainer must run first: it writes 31 slots and reserves slot 0, so
 * only ids 1 to 30 can be assigned. SetChartId takes the lowest free slot, writes its index to the
 * program as "DccChartId" and marks the slot reserved. FreeChartId reads that index back from the
 * program and marks the slot free again. Every change reads the whole array, edits one entry and
 * writes the whole array back.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Stores and reads number of drive object assigned chartNumbers. Must be
    /// used only in context of an directly opened Procesobject.
    /// </summary>
    internal struct ChartIdHandler
    {
        #region Fields

        /// <summary>
        /// Wrapper for the container passed to the constructor; every read and write of the id
        /// table goes through its DomainObject.
        /// </summary>
        private readonly UChartContainer m_UChartContainer;

        #endregion Fields

        #region Properties

        public byte[] ChartIdArray
        {
            get
            {
                // Needs the attribute to exist as binary data, as InitChartIdStorage writes it.
                // The array is read from storage on each get.
                return (m_UChartContainer.DomainObject.GetCustomAttributeSet(701)
                                .GetAttribute("ChartIdArray") as IBinaryData)
                                .ReadToArray();
            }
            set
            {
                // Stores the whole array at once, so a change to a single slot only lasts if the
                // edited array is assigned back here.
                m_UChartContainer.DomainObject.GetCustomAttributeSet(701)
                 .SetAttribute("ChartIdArray", value);
            }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="chartContainer">ChartContainer (object must exist in working context!).</param>
        public ChartIdHandler(IDomainObject chartContainer)
        {
            // A null container fails with ArgumentException, the same as a container whose object
            // type id is not 1.
            if (chartContainer == null || chartContainer.GetObjectType().Id != 1)
            {
                throw new ArgumentException("ChartContainer must be a Reource object!");
            }
            m_UChartContainer = new UChartContainer(chartContainer);
        }

        /// <summary>
        /// Initializes the chart id storage in ChartContainer customAttributeSet.
        /// </summary>
        public void OnCreateChartContainer()
        {
            // Must run before any other member reads ChartIdArray, because none of them create the
            // attribute.
            InitChartIdStorage();
        }
        /// <summary>
        /// Releases the program's slot by marking it NotInUse. GetChartId checks the program type,
        /// and .Value throws when no id is stored. The "DccChartId" attribute stays on the program.
        /// Example: a program holding id 5 sets ids[5] to 0.
        /// </summary>
        public void FreeChartId(IDomainObject chart)
        {
            byte chartId = GetChartId(chart).Value;
            byte[] ids = ChartIdArray;
            ids[chartId] = (byte)ChartIdState.NotInUse;
            ChartIdArray = ids;
        }
        /// <summary>
        /// Searches for next free chart id and stores it to the pogram.
        /// </summary>
        /// <param name="program">Program object to store id to.</param>
        public SinamicsResult SetChartId(IDomainObject program)
        {
            // Uses the lowest free index from 1 upward; null means all 30 usable slots are
            // reserved.
            byte? newChartId = FindNextFree(ChartIdArray);
            if (!newChartId.HasValue)
            {
                return new SinamicsResult(SinamicsResultCode.Error_NoMoreFreeChartNumberInDriveObject, (ushort)30);
            }
            byte id = newChartId.Value;
            // The id is written to the program before its slot is marked reserved in the
            // container.
            program.GetCustomAttributeSet(701).SetAttribute("DccChartId", id);
            // Reads the table again, marks the slot, then stores it. Example: with slots
            // [1,1,0,0,...] the program gets id 2 and slot 2 becomes 1.
            byte[] ids = ChartIdArray;
            ids[id] = (byte)ChartIdState.Reserved;
            ChartIdArray = ids;
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Runs the same search as SetChartId but changes nothing, so callers can test for a free
        /// id without using one up.
        /// </summary>
        public SinamicsResult CheckFreeChartId()
        {
            byte? newChartId = FindNextFree(ChartIdArray);
            if (!newChartId.HasValue)
            {
                return new SinamicsResult(SinamicsResultCode.Error_NoMoreFreeChartNumberInDriveObject, (ushort)30);
            }
            return SinamicsResult.Ok;
        }
     

        /// <summary>
        /// Get ChartId of program, stored in drive objects ChartContainer.
        /// </summary>
        /// <param name="program">Program to use.</param>
        /// <returns>Chart id of the program, or null if none is stored.</returns>
        public byte? GetChartId(IDomainObject program)
        {
            // Only objects of type id 6 are accepted; a null program also gets ArgumentException.
            if (program == null || program.GetObjectType().Id != 6)
            {
                throw new ArgumentException("Program is required as IDomainObject!");
            }
            // A missing attribute set or a missing "DccChartId" value both give null rather than
            // an error.
            ICustomAttributeSet set = program.GetCustomAttributeSet(701);
            if (set != null)
            {
                object value = set.GetAttribute("DccChartId");
                if (value != null)
                {
                    // Convert.ToByte throws OverflowException for values above 255.
                    return Convert.ToByte(value, DccConstants.DccCultureInfo);
                }
            }
            return null;
        }
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Starts at index 1 because slot 0 is reserved when the table is created. Returns null
        /// when no slot is NotInUse or the array has fewer than two entries. Example: [1,1,1,0]
        /// returns 3.
        /// </summary>
        private static byte? FindNextFree(byte[] ids)
        {
            for (int i = 1; i < ids.Length; ++i)
            {
                if (ids[i] == (byte)ChartIdState.NotInUse)
                {
                    return (byte)i;
                }
            }
            return null;
        }

        private void InitChartIdStorage()
        {
            // 31 slots, of which index 0 is reserved, leave ids 1 to 30 for programs.
            byte[] newChartIdArray = new byte[31];
            for (int i = 0; i < newChartIdArray.Length; ++i)
            {
                newChartIdArray[i] = (byte)ChartIdState.NotInUse;
            }
            newChartIdArray[0] = (byte)ChartIdState.Reserved;
            ChartIdArray = newChartIdArray;
        }
        #endregion Private methods

        /// <summary>
        /// Values are stored as single bytes in the table: NotInUse is 0 and Reserved is 1.
        /// </summary>
        private enum ChartIdState
        {
            NotInUse = 0,
            Reserved,
        }
    }
}
