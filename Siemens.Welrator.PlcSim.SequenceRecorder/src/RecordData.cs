using System;
using Siemens.Welrator.PlcSim.BL.VariableService;

namespace Siemens.Welrator.PlcSim.SequenceRecorder.Implementation
{
    /// <summary>
    /// This data structure is used to record an occurance of an event
    /// </summary>
    public class RecordData
    {
        /// <param name="value">This contains the actual value that we want to keep track of the time and address</param>
        /// <param name="address">The address of the Memory value</param>
        /// <param name="tagName">In case you want to save as HMI the tagName is needed</param>
        /// <param name="time">The time difference between recording start time and action start time</param>
        public RecordData(byte[] value, Address address, string tagName, TimeSpan time)
        {
            Time = time;
            // The array reference is kept as passed, not copied, so later changes to the caller's
            // array show through here.
            Value = value;
            Address = address;
            TagName = tagName;
        }
        /// <summary>
        /// Use this overload when no tag name is needed; TagName becomes an empty string, never
        /// null.
        /// </summary>
        public RecordData(byte[] value, Address address, TimeSpan time)
        {
            Time = time;
            Value = value;
            Address = address;
            TagName = string.Empty;
        }
        /// <summary>
        /// The time difference between recording start time and action start time
        /// </summary>
        public TimeSpan Time { get; private set; }
        /// <summary>
        /// The value of the memory location being modified
        /// </summary>
        public byte[] Value { get; private set; }
        /// <summary>
        /// The address of the modified memory location
        /// </summary>
        public Address Address { get; private set; }
        /// <summary>
        /// The tag name of the modified memory location
        /// </summary>
        public string TagName { get; private set; }
    }
}
