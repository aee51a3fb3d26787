// Stand-in for the engineering platform's Siemens.Automation.Archiving (outside host).
namespace Siemens.Automation.Archiving
{
    public enum ArchiveFormat { Zip }
    public static partial class ArchivingServiceFacade { }
    public partial interface IDirectory { }
    public partial interface IFile { }
    public partial class StreamBasedArchiveInfo { }
}
