/*
 * Defines fixed titles for the sequence table sheet and its trigger and default-interval sheets as
 * string constants.
 */
namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    public static class SheetName
    {
        public const string Sequence = "SEQUENCE TABLE";
        public const string Trigger  = "SEQUENCE TRIGGER";
        public const string DefaultInterval = "SEQUENCE DEFAULTINTERVAL";
    }
}
