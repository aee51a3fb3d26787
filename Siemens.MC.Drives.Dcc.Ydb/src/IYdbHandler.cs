#region Using directives

using System.Collections.Generic;

using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.YdbPacket;

#endregion

namespace Siemens.MC.Drives.Dcc.Ydb
{
    /// <summary>
    /// Creates ydb files.
    /// </summary>
    public interface IYdbHandler
    {
        /// <summary>
        /// Returns the compiled YDB data.
        /// KEY       : Directoryname (DirNameOnPc/..) / Filename (ydbFileName).
        /// VALUE     : Ydb data.
        /// </summary>
        Dictionary<string, byte[]> CompiledYdbData { get; }

        /// <summary>
        /// Create the ydb, which belongs to the InstStruct of the ydb.
        /// </summary>
        byte[] CreateInstStructYdb();

        /// <summary>
        /// Create the ydb, which belongs to the Groups of the ydb.
        /// </summary>
        byte[] CreateGroupsYdb();

       

        /// <summary>
        /// Create the ydb, which belongs to the creation process of the ydb.
        /// </summary>
        byte[] CreateCreationYdb();

        /// <summary>
        /// Create the ydb, which belongs to the connection process of the ydb.
        /// </summary>
        byte[] CreateConnectionYdb();

        /// <summary>
        /// Create the ydb, which belongs to the activation process of the ydb.
        /// </summary>
        byte[] CreateActivateYdb();
        
        /// <summary>
        /// Performs all YDB file creation 
        /// </summary>
        void CompileAll(string outputDirectory);
    }
}
