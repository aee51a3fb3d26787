/*
 * Holds a process-wide cycle time (default 150) and cycle type (default 1) in one shared instance.
 * Each setter raises its change event with a null sender and null arguments, even when the value
 * does not change.
 */
using System;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class CycleTimeManager
    {
        public static readonly CycleTimeManager Instance = new CycleTimeManager();

        /// <summary>
        /// These are public delegate fields rather than events, and no value is passed to them, so
        /// handlers must read the property again.
        /// </summary>
        public EventHandler CycleTimeValueChanged;
        public EventHandler CycleTypeChanged;

        public Int32 CycleTime
        {
            get { return CycleTime_; }
            set
            {
                CycleTime_ = value;
                CycleTimeValueChanged?.Invoke(null, null);
            }
        }

        public Int32 CycleType
        {
            get { return CycleType_; }
            set
            {
                CycleType_ = value;
                CycleTypeChanged?.Invoke(null, null);
            }
        }

        private Int32 CycleTime_ = 150;
        private Int32 CycleType_ = 1;

        private CycleTimeManager() {}
    }
}
