namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// This enumeration defines the possible kinds a search should run on.
    /// To a certain degree one can combine these kinds using bitwise combination e.g. Datablocks | BlockInterfaceItems means: search in DBs and innerblock data
    /// </summary>
    enum SearchKind
    {
        /// <summary>
        /// No kind specified
        /// </summary>
        Undef = 0,

        /// <summary>
        /// Tags should be searched
        /// </summary>
        Tags = 1,
        
        /// <summary>
        /// Block interface items should be searched
        /// </summary>
        BlockInterfaceItems = 2,

        /// <summary>
        /// Data blocks should be searched
        /// </summary>
        Datablocks = 4,
        
        /// <summary>
        /// Keywords should be searched
        /// </summary>
        Keywords = 8,

        // The names the completion contexts and the contributors use.
        Tag = Tags,
        Interface = BlockInterfaceItems,
        DataBlock = Datablocks,
        Keyword = Keywords,
        BlockFrameItems = 16,
        AliasMembers = 32,
        Custom = 64,
        AllowNoScope = 128,
        AllowNoIndex = 256,
        AllowUnsorted = 512
    }
}
