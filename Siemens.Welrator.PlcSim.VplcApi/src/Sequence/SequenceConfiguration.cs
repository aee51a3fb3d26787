/*
 * Serializable sequence description holding the length of one repetition and the timed entries,
 * which the constructor sorts by time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

[DataContract]
public class SequenceConfiguration
{
    public SequenceConfiguration(TimeSpan endTime, IEnumerable<SequenceEntry> content)
    {
        EndTime = endTime;
        // OrderBy is stable, so equal times keep their given order; Sequence walks this sorted
        // list with a single pointer.
        Content = content.OrderBy(s => s.Time).ToList();
    }

    [DataMember]
    public TimeSpan EndTime { get; set; }

    [DataMember]
    public List<SequenceEntry> Content { get; set; }
}
