// Stand-in for the ALM client's key exchange: the caller's blob is a fresh random value; the refusing service never reads it.
using System;
using System.Security.Cryptography;

namespace Siemens.Automation.Basics.Licensing
{
    public static class AlmCrypto
    {
        public static void Init()
        {
        }

        public class ExchangeBlobs
        {
            private readonly byte[] Blob = new byte[32];

            public ExchangeBlobs()
            {
                using (var random = RandomNumberGenerator.Create())
                {
                    random.GetBytes(Blob);
                }
            }

            public string getExportBlob()
            {
                return Convert.ToBase64String(Blob);
            }
        }
    }
}
