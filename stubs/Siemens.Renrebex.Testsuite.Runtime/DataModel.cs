// Stand-in for the OPC UA / PLC test runtime: a value read from the controller.
namespace Siemens.Renrebex.Testsuite.Runtime.DataModel
{
    /// <summary>A read value with its data type (the test suite's data type) and the server's type id.</summary>
    public class RuntimeData
    {
        public RuntimeData(object value, object dataType, string typeId)
        {
            this.value = value;
            DataType = dataType;
            TypeId = typeId;
        }

#pragma warning disable IDE1006 // the callers name it in lower case
        public dynamic value { get; }
#pragma warning restore IDE1006

        public dynamic DataType { get; }

        public string TypeId { get; }
    }
}
