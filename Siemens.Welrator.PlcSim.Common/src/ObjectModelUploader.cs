/*
 * Delegates to ObjectUploader, calling its Upload with the fixed argument 10000 on each call.
 */
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.Common
{
    public class ObjectModelUploader
    {
        private readonly ObjectUploader Uploader;

        public ObjectModelUploader(ObjectUploader uploader)
        {
            Uploader = uploader;
        }

        public void Upload()
        {
            Uploader.Upload(10000);
        }
    }
}
