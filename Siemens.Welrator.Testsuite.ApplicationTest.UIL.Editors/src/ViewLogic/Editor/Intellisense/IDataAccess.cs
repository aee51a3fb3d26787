namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// One item offered by Intellisense: its name, data type, absolute address, comment and the
    /// name shown to the user.
    /// </summary>
    interface IDataAccess
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        string DataType { get; }

        /// <summary>
        /// Gets the absolute address.
        /// </summary>
        string AbsoluteAddress { get; }
        
        /// <summary>
        /// Gets a comment.
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// Returns the 'visual' name.
        /// </summary>
        string DisplayName {get;}
    }
}
