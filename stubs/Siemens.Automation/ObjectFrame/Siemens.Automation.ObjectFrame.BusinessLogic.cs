// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.BusinessLogic (outside host).
namespace Siemens.Automation.ObjectFrame.BusinessLogic
{
    public partial interface IBusinessLogicConnector { }
    public partial interface IBusinessLogicNotification { }
    public partial interface IBusinessLogicObject { }
    public partial interface IBusinessLogicObjectFactory { }
}
