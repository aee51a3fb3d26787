using System;
using System.IO;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Helper class containing all methods dealing with accessing the SRC files of existing DCC libraries (DOs)
    /// </summary>
    public static class DccSourceHelper
    {
        public static string GetDccSourceName(ushort doId)
        {
            // ToUpper applies only to the extension literal, e.g. doId 7 gives "DO_007.DCC".
            return "DO_" + doId.ToString("D3") + ".dcc".ToUpper();
        }

        public static ushort GetDoIdFromSourceFile(string sourceFilePath)
        {
            FileInfo fileInfo = new FileInfo(sourceFilePath);
            // Takes the three characters after the first underscore, e.g. "DO_007.DCC" gives 7.
            return ushort.Parse(fileInfo.Name.Substring(fileInfo.Name.IndexOf('_') + 1, 3));
        }
    }
}
