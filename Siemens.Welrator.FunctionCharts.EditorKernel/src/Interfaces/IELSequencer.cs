/*
 * Exposes a sequencer's step sequence and its text blocks, with an event that carries
 * CollectionChangedEventArgs for text block changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IELSequencer.
	/// </summary>
	public interface IELSequencer : IEL
	{
        event EventHandler<CollectionChangedEventArgs> TextBlockChangedEvent;
        
        IELSequence Sequence { get; }
        IEnumerable<IELTextBlock> TextBlocks { get; }
    }
}
