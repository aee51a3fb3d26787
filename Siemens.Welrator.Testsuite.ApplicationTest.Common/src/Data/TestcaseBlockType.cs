namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Data
{
    /// <summary>
    /// Defines the block types in the Testcase file.
    /// </summary>
    public enum TestcaseBlockType
    {
        /// <summary>
        /// Testcase Name block. Will be in the beginning of text
        /// </summary>
        NameBlock,

        /// <summary>
        /// Testcase properties block, immediately after Name Block
        /// </summary>
        PropertyBlock,

        /// <summary>
        /// Data block. Contains ST Code and/or IEC Steps. Immediately after Properties Block
        /// </summary>
        DataBlock,

        /// <summary>
        /// Invalid state
        /// </summary>
        Invalid,

        /// <summary>
        /// None-state. Default.
        /// </summary>
        None,

        // The names the exchange file readers give the blocks: the TEST_CASE line, the properties, the body.
        Testcase = NameBlock,
        Test = NameBlock,
        Property = PropertyBlock,
        Body = DataBlock,
        TestcaseData = DataBlock,
        Error = Invalid,
        Begin = None
    }
}
