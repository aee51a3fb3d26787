/*
 * Data block kinds with explicit numeric values; ArrayDB has none, so it takes 259, one past
 * IDBofSDT.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum
{
    public enum DatablockType
    {
        Undef = 0,
        SharedDB = 5,
        IDBofFB = 10,
        IDBofSFB = 11,
        DBOfType = 12,
        IDBOfCB = 64,
        IDBofFBT = 257,
        IDBofSDT = 258,
        ArrayDB
    }
}
