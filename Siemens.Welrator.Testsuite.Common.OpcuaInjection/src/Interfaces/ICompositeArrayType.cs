namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// An array whose elements are structures: array dimensions and rank, and the structure's type name.
    /// </summary>
    public interface ICompositeArrayType : ISimpleArrayType, ICompositeType
    {
    }
}
