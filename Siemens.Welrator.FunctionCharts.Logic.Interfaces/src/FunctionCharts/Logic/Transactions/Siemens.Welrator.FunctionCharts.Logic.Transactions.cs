/*
 * Describes an object-keyed value store with get, set, test and remove, and an EnterScope that
 * returns an IDisposable.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Transactions
{
    public interface ITransactionBuffer
    {
        object GetValue(object key);
        void SetValue(object key, object value);
        bool Contains(object key);
        bool Remove(object key);
        System.IDisposable EnterScope(object key);
    }
}
