namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Object type ids of the statement kinds whose variables take their name from the target's container. No
    /// domain type of this model has them (the ids follow the model's last type id, Curve = 75).
    /// </summary>
    internal enum ObjectTypeIds
    {
        IfStatement = 76,
        IfLine = 77,
        CaseStatement = 78,
    }
}
