namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Constants
{
    /// <summary>
    /// Escape, Control Characters are added to this file
    /// </summary>
    public static class ControlCharacters
    {
        /// <summary>
        /// Dollar-escaped spellings used inside string literals; EscapeCharacters holds the
        /// character each stands for under the same name.
        /// </summary>
        public const string LineFeed = "$L";
        public const string PageFeed = "$P";
        public const string CarriageReturn = "$R";
        public const string HorizontalTab = "$T";
        /// <summary>
        /// $ + $
        /// </summary>
        public const string DollarSign = "$$";
        /// <summary>
        /// $ + '
        /// </summary>
        public const string SingleQuotationMark = "$\'";
    }
    public static class EscapeCharacters
    {
        public const string LineFeed = "\n";
        public const string PageFeed = "\f";
        public const string CarriageReturn = "\r";
        public const string HorizontalTab = "\t";
        /// <summary>
        /// value: $ 
        /// </summary>
        public const string DollarSign = "$";
        /// <summary>
        /// value: '  
        /// </summary>
        public const string SingleQuotationMark = "'";
    }
    public static class TimeConstants
    {
        /// <summary>
        /// Same values as ConversionConstants.ConversionError and InValidInput.
        /// </summary>
        public const int ConversionError = -1;//Error code conversion failed
        public const int NoMatch = -2;//Non From regularexpression inside regularex lib        
    }

}
