/*
 * Defines a DCB library parser's read-only result and outcome codes; the last four enum names are
 * aliases sharing the first four values.
 */
namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    public enum DcbParserResult
    {
        Success,
        ParseError,
        GenericPinLimitError,
        OverallPinLimitError,
        Ok = Success,
        InvalidLibrary = ParseError,
        TooManyGenerics = GenericPinLimitError,
        TooManyPins = OverallPinLimitError
    }

    public interface IDcbLibraryParser
    {
        DcbParserResult Result
        {
            get;
        }

        DcbLibrary DcbLibrary
        {
            get;
        }
    }
}
