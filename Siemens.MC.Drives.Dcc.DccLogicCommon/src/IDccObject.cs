namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Common base of every DCC object (chart container, chart, partition, block, pin, pin type,
    /// parameter, connection, external variable, drive object); the object factories create and
    /// decorate objects under this type.
    /// </summary>
    public interface IDccObject
    {
    }
}
