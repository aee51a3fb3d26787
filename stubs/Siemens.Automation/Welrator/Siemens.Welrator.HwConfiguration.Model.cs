// Stand-in for the engineering platform's Siemens.Welrator.HwConfiguration.Model (outside host).
namespace Siemens.Welrator.HwConfiguration.Model
{
    public partial interface IConfigBaseData { }
    public partial interface IDeviceItemData { string InvariantTypeName { get; } }
}
