using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    /// <summary>
    /// An item whose key can change; it reports the old key through KeyChanged after the change.
    /// </summary>
    internal interface IDynamicKeyProvider<TKey>
    {
        TKey KeyProperty { get; }

        event EventHandler<TKey> KeyChanged;
    }
}
