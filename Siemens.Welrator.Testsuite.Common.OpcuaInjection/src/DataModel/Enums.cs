namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    /// <summary>
    /// Represents the node access level
    /// </summary>
    public enum AccessLevel
    {
        None,
        CurrentRead,
        CurrentWrite,
        CurrentReadWrite,
        NoAccess,

        // The names the variable lookup reads.
        Read = CurrentRead,
        NotSpecific = None,
    }

    /// <summary>
    /// Represents the xml file error codes
    /// </summary>
    public enum FileErrorCode
    {
        /// <summary>
        /// None is the default value of the enum; NodeFileData does not start with it but with
        /// Failed.
        /// </summary>
        None,
        Success, /* All the nodes in xml are converted to INode and related types  */
        Warning, /* Some nodes are filtered due to these NodeErrorCode 
                  * @see <see cref="NodeErrorCode.DisplayNameEmpty"/>
                  * @see <see cref="NodeErrorCode.AccessLevelEmpty"/>
                  * @see <see cref="NodeErrorCode.ChildMismatch"/>
                  * @see <see cref="NodeErrorCode.InvalidNodeType"/>
                  */
        Failed, /*
                 * @see <see cref="NodeErrorCode.ChildMissing"/>
                 * @see <see cref="NodeErrorCode.DisplayNameEmpty"/>
                 * @see <see cref="NodeErrorCode.AccessLevelEmpty"/>
                 * @see <see cref="NodeErrorCode.ChildMismatch"/>
                 * @see <see cref="NodeErrorCode.InvalidNodeType"/>
                 */

        // The names the readers set and the load result reads.
        Valid = Success,
        LoadedSuccessfully = Success,
        ProcessCompletedSuccessfully = Success,
        CheckNodeErrorCodes = Warning,
        LoadedWithError = Warning,
        ProcessCompletedWithWarnings = Warning,
        ProcessCompletedWithError = Failed,
    }

    /// <summary>
    /// Represents the node error codes
    /// </summary>
    internal enum NodeErrorCode
    {
        /// <summary>
        /// None is the default value; the other members are the reasons collected in
        /// NodeFileData.NodeErrorCodes.
        /// </summary>
        None,
        ChildMismatch,
        ChildMissing,
        AccessLevelEmpty,
        DisplayNameEmpty,
        InvalidNodeType
    }

    /// <summary>
    /// Represents the different type of elements that are given out in opcua interface sets
    /// </summary>
    public enum ObjectType
    {
        ServerInterface,
        GlobalDb,
        InstanceDb,
        Folder,
        Section,
        Object,
        BlockVariable,
        InstanceDbVariable,
        TagInputs,
        TagOutputs,
        TagMemory,
        /// <summary>
        /// UnDefined is the last member, not the default; an unset ObjectType reads as
        /// ServerInterface.
        /// </summary>
        UnDefined,
    }
}
