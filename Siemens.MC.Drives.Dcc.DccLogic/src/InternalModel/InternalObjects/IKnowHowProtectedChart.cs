namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    /// <summary>
    /// Marks a chart of the internal model whose content is know-how protected (kept encrypted).
    /// </summary>
    internal interface IKnowHowProtectedChart
    {
    }
}
