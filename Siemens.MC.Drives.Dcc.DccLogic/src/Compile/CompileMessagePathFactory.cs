/*
 * Adapts a general message path factory for compile messages. Cell lookups, the feedback context
 * and the display strategy are forwarded to the wrapped factory, and one root object fixed at
 * construction supplies the root message cell.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Compile
{
  internal class CompileMessagePathFactory : IDccMessagePathFactory
  {
    private readonly IMessagePathFactory m_MessagePathFactory;
    private readonly IBrowsable m_RootObject;

    public CompileMessagePathFactory(IMessagePathFactory messagePathFactory, IBrowsable rootObject)
    {
      m_MessagePathFactory = messagePathFactory;
      m_RootObject = rootObject;
    }

    /// <summary>
    /// The root cell is looked up again on every read; it is not cached.
    /// </summary>
    public IMessageCell RootMessageCell
    {
      get { return GetMessageCell(m_RootObject); }
    }

    public IFeedbackContext FeedbackContext
    {
      get { return m_MessagePathFactory.FeedbackContext; }
    }

    public DisplayStrategy DisplayStrategy
    {
      get { return m_MessagePathFactory.DisplayStrategy; }
    }

    public IMessageCell GetMessageCell(IBrowsable messageObject)
    {
      return m_MessagePathFactory.GetMessageCell(messageObject);
    }

    public IMessageCell GetMessageCell(IBrowsable messageObject, string group)
    {
      return m_MessagePathFactory.GetMessageCell(messageObject, group);
    }
  }
}
