// Stand-in for the ALM licence service client: sessions open, but every grant request is refused (no licence on this machine).
using System.Threading;

namespace Siemens.Automation.Basics.Licensing
{
    public enum ALMAPICode
    {
        ALM_NOERROR = 0
    }

    public class AlmAPILoader
    {
        private static readonly AlmAPILoader Loader = new AlmAPILoader();
        private int LastSession;

        public static AlmAPILoader Instance()
        {
            return Loader;
        }

        public ALMAPICode AlmGlobalInit()
        {
            return ALMAPICode.ALM_NOERROR;
        }

        public ALMAPICode AlmSessionInit(ref uint sessionId)
        {
            sessionId = (uint)Interlocked.Increment(ref LastSession);
            return ALMAPICode.ALM_NOERROR;
        }

        /// <summary>
        /// Answers each request with a result whose error code says that no licence was found.
        /// </summary>
        public ALMAPICode AlmExec(uint sessionId, string request, ref string response)
        {
            response = "<response><result ERRORCODE=\"1\" /></response>";
            return ALMAPICode.ALM_NOERROR;
        }

        public ALMAPICode AlmSessionCleanup(uint sessionId)
        {
            return ALMAPICode.ALM_NOERROR;
        }

        public ALMAPICode AlmGlobalCleanup()
        {
            return ALMAPICode.ALM_NOERROR;
        }
    }
}
