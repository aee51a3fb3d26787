/*
 * Paste effects form a combinable flag set, and the paste extension first reports which effects a
 * target allows, then pastes with the chosen effect at a partition and point.
 */
using System;
using System.Drawing;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Editor.Customization
{
    /// <summary>
    /// Plain effects use the low bits and the Prefer values a separate byte, so both combine, e.g.
    /// Copy | PreferCopy gives 0x101.
    /// </summary>
    [Flags]
    public enum PasteEffects 
    { 
        None = 0, 
        Copy = 0x1, 
        Move = 0x2, 
        Link = 0x4, 
        PreferCopy = 0x100, 
        PreferMove = 0x200, 
        PreferLink = 0x400,
        // The names the callers use: other names of the values above, and the further values they need.
        CopyNew = Copy,
        /// <summary>
        /// Each alias equals its target value, so a stored MoveNew cannot be told apart from Move.
        /// </summary>
        MoveNew = Move,
        Interconnect = Link,
        MoveOptimized = PreferMove,
        InterconnectOptimized = PreferLink,
    }

    public interface IPasteExtension
    {
        PasteEffects GetPasteEffects(IClipboardUtility utility, IDomainObject targetObject, PasteBehaviour behaviour);

        IEsResult Paste(IClipboardUtility utility, IDomainObject targetObject, PasteBehaviour behaviour,
            PasteEffects operation, object partitionId, Point location);
    }
}
