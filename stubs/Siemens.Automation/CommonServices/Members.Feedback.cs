// Stand-in for the engineering platform's feedback service (outside host): feedback contexts that keep the logged
// message cells in their message lists, message trees, location navigators and the user exceptions the targets return.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.Automation.CommonServices
{
    public partial interface IFeedbackService
    {
        IFeedbackContext DefaultContext { get; }
        event EventHandler<FeedbackLoggedEventArgs> FeedbackLogged;
        IFeedbackContext CreateFeedbackContext(string name);
        IMessageCell CreateMessageCell(string serviceId, string messageId, IMessageCell parent, MessageCellParameters parameters);
    }

    public partial interface IFeedbackContext : IDisposable
    {
        IMessageList ActiveMessageList { get; }
        IMessageCell LastMessage { get; }
        MultiLanguageString TitleMultiLanguageString { get; set; }
        IMessageCell Log(string serviceId, string messageId, DisplayStrategy displayStrategy = DisplayStrategy.Normal, MessageCellParameters parameters = null, string[] attributes = null, IMessageCell parent = null);
        IMessageCell LogDirect(MessageClass messageClass, int serviceNumber, int messageNumber, MultiLanguageString text, IMessageCell parent, bool displayMessageBox);
        IDisposable CreateBulkLoggingGate();
        void InitActiveMessageList();
        void MakeMessageListViewsVisible();
        void SetShallAddToMessageList(bool shallAdd);
        void SetShallDisplayMessageBox(bool shallDisplay);
        void SetShallDisplayMessageBox(MessageClass messageClass, bool shallDisplay);
    }

    public partial interface IMessageList
    {
        int Count { get; }
        IMessageCell this[int index] { get; }
        void Add(IMessageCell messageCell);
        bool Remove(IMessageCell messageCell);
        void Clear();
        void Update(IMessageCell messageCell, NotificationUpdateParameters updateParameters);
    }

    public partial interface IMessageCell
    {
        MessageCellId Id { get; }
        int ServiceNumber { get; }
        int MessageNumber { get; }
        MultiLanguageString Text { get; }
        object[] DynamicParameters { get; }
        MessageClass FeedbackMessageClass { get; }
        MessageClass CollectFeedbackMessageClass { get; }
        int ErrorCount { get; }
        int WarningCount { get; }
        DateTime Timestamp { get; }
        string HelpFile { get; }
        int HelpId { get; }
        ILocationNavigator LocationNavigator { get; }
        IMessageCell ParentMessage { get; }
        IMessageList ChildrenMessage { get; }
        ConfirmationResult ConfirmationResult { get; }
    }

    public partial interface ILocationNavigator
    {
        MultiLanguageString LocationText { get; }
        event EventHandler Changed;
        bool CanGoto(IWorkingContext workingContext);
        void Goto(IWorkingContext workingContext, IMessageCell message);
    }

    public partial interface IMessageCellUI
    {
        object DataContainer { get; }
    }

    public partial interface IMessagePathFactory
    {
        IFeedbackContext FeedbackContext { get; }
        DisplayStrategy DisplayStrategy { get; }
        IMessageCell GetMessageCell(IBrowsable messageObject);
        IMessageCell GetMessageCell(IBrowsable messageObject, string group);
    }

    public partial class MessageCellId
    {
        public MessageCellId(string serviceId, string messageId)
        {
            ServiceId = serviceId;
            MessageId = messageId;
        }

        public string ServiceId { get; private set; }
        public string MessageId { get; private set; }
    }

    public partial class MessageCellParameters
    {
        private readonly object[] m_Parameters;

        public MessageCellParameters(ILocationNavigator locationNavigator, params object[] parameters)
        {
            LocationNavigator = locationNavigator;
            m_Parameters = parameters ?? new object[0];
        }

        public MessageCellParameters(ILocationNavigator locationNavigator, string additionalText, bool isAdditionalTextHtml, params object[] parameters)
            : this(locationNavigator, parameters)
        {
            AdditionalText = additionalText;
            IsAdditionalTextHtml = isAdditionalTextHtml;
        }

        public ILocationNavigator LocationNavigator { get; private set; }
        public string AdditionalText { get; private set; }
        public bool IsAdditionalTextHtml { get; private set; }

        public object[] GetParameters() { return m_Parameters; }
    }

    public partial class MessageCellUIDlc : IMessageCellUI
    {
        public MessageCellUIDlc(object dataContainer, string userControlId)
        {
            DataContainer = dataContainer;
            UserControlId = userControlId;
        }

        public object DataContainer { get; private set; }
        public string UserControlId { get; private set; }
    }

    public partial class UserExceptionBase
    {
        public UserExceptionBase() { }
        public UserExceptionBase(string message) : base(message) { }
        public UserExceptionBase(string message, Exception innerException) : base(message, innerException) { }
        protected UserExceptionBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>An exception that a command target returns in its result, naming the feedback message to show.</summary>
    public partial class UserException
    {
        public UserException(string serviceId, string messageId, params MultilingualText[] parameters)
            : this(serviceId, messageId, parameters, null) { }

        public UserException(string serviceId, string messageId, MultilingualText[] parameters, Exception innerException)
            : base(serviceId + "." + messageId + (parameters == null || parameters.Length == 0 ? string.Empty : ": " + string.Join(", ", parameters.Select(p => p?.ToString()))), innerException)
        {
            ServiceId = serviceId;
            MessageId = messageId;
            MessageParameters = parameters ?? new MultilingualText[0];
        }

        protected UserException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        public string ServiceId { get; private set; }
        public string MessageId { get; private set; }
        public MultilingualText[] MessageParameters { get; private set; }
    }

    /// <summary>The message list of a feedback context or the children of a message cell.</summary>
    public partial class MessageList : IMessageList
    {
        private readonly List<IMessageCell> m_Cells = new List<IMessageCell>();

        public int Count { get { return m_Cells.Count; } }
        public IMessageCell this[int index] { get { return m_Cells[index]; } }
        public void Add(IMessageCell messageCell) { m_Cells.Add(messageCell); }
        public bool Remove(IMessageCell messageCell) { return m_Cells.Remove(messageCell); }
        public void Clear() { m_Cells.Clear(); }

        public void Update(IMessageCell messageCell, NotificationUpdateParameters updateParameters)
        {
            (messageCell as MessageCell)?.Update(updateParameters);
        }

        public IEnumerator<IMessageCell> GetEnumerator() { return m_Cells.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A logged message: its id, parameters, class, place in the message tree and the answer to its dialog.</summary>
    public partial class MessageCell : IMessageCell
    {
        private readonly MessageList m_Children = new MessageList();

        public MessageCell(string serviceId, string messageId, MessageClass messageClass, MessageCellParameters parameters, IMessageCell parent)
        {
            Id = new MessageCellId(serviceId, messageId);
            FeedbackMessageClass = messageClass;
            Parameters = parameters;
            DynamicParameters = parameters == null ? new object[0] : parameters.GetParameters();
            LocationNavigator = parameters == null ? null : parameters.LocationNavigator;
            ParentMessage = parent;
            Timestamp = DateTime.Now;
            Text = DynamicParameters.Length == 0 ? new MultiLanguageString(messageId) : new MultiLanguageString(messageId + ": " + string.Join(", ", DynamicParameters));
            (parent as MessageCell)?.m_Children.Add(this);
        }

        public MessageCellId Id { get; private set; }
        public int ServiceNumber { get; set; }
        public int MessageNumber { get; set; }
        public MultiLanguageString Text { get; set; }
        public object[] DynamicParameters { get; private set; }
        public MessageCellParameters Parameters { get; private set; }
        public DisplayStrategy DisplayStrategy { get; set; }
        public MessageClass FeedbackMessageClass { get; private set; }
        public DateTime Timestamp { get; private set; }
        public string HelpFile { get; set; }
        public int HelpId { get; set; }
        public ILocationNavigator LocationNavigator { get; private set; }
        public IMessageCell ParentMessage { get; private set; }
        public IMessageList ChildrenMessage { get { return m_Children; } }
        public ConfirmationResult ConfirmationResult { get; set; }

        public MessageClass CollectFeedbackMessageClass
        {
            get { return Severity(FeedbackMessageClass) >= m_Children.Select(c => Severity(c.CollectFeedbackMessageClass)).DefaultIfEmpty(0).Max() ? FeedbackMessageClass : m_Children.Select(c => c.CollectFeedbackMessageClass).OrderByDescending(Severity).First(); }
        }

        public int ErrorCount { get { return (IsError(FeedbackMessageClass) ? 1 : 0) + m_Children.Sum(c => c.ErrorCount); } }

        public int WarningCount { get { return (IsWarning(FeedbackMessageClass) ? 1 : 0) + m_Children.Sum(c => c.WarningCount); } }

        internal void Update(NotificationUpdateParameters updateParameters)
        {
            Timestamp = DateTime.Now;
        }

        private static bool IsError(MessageClass messageClass)
        {
            return messageClass == MessageClass.Error || messageClass == MessageClass.Exception || messageClass == MessageClass.EXC_FatalError
                || messageClass == MessageClass.EXC_ProcessingError || messageClass == MessageClass.EXC_NotCompilable;
        }

        private static bool IsWarning(MessageClass messageClass)
        {
            return messageClass == MessageClass.Warning || messageClass == MessageClass.WARN_Warning;
        }

        private static int Severity(MessageClass messageClass)
        {
            return IsError(messageClass) ? 2 : IsWarning(messageClass) ? 1 : 0;
        }
    }

    /// <summary>A feedback context: logs message cells, keeps them in its active message list and tells its service.</summary>
    public partial class FeedbackContext : IFeedbackContext
    {
        private readonly StandardFeedbackService m_Service;
        private MessageList m_ActiveMessageList = new MessageList();
        private bool m_ShallAddToMessageList = true;
        private readonly HashSet<MessageClass> m_MessageBoxClasses = new HashSet<MessageClass>();
        private bool m_ShallDisplayMessageBox;

        public FeedbackContext(string name, StandardFeedbackService service)
        {
            Name = name;
            m_Service = service;
        }

        public string Name { get; private set; }
        public IMessageList ActiveMessageList { get { return m_ActiveMessageList; } }
        public IMessageCell LastMessage { get; private set; }
        public MultiLanguageString TitleMultiLanguageString { get; set; }
        public bool IsDisposed { get; private set; }

        public IMessageCell Log(string serviceId, string messageId, DisplayStrategy displayStrategy = DisplayStrategy.Normal, MessageCellParameters parameters = null, string[] attributes = null, IMessageCell parent = null)
        {
            // the class the callers give a message by its id (ErrorExecutionResult, Warning_OverwriteRulesets); else Information
            var messageClass = messageId?.StartsWith("Error") == true ? MessageClass.Error : messageId?.StartsWith("Warning") == true ? MessageClass.Warning : MessageClass.Information;
            return Add(new MessageCell(serviceId, messageId, messageClass, parameters, parent) { DisplayStrategy = displayStrategy });
        }

        public IMessageCell LogDirect(MessageClass messageClass, int serviceNumber, int messageNumber, MultiLanguageString text, IMessageCell parent, bool displayMessageBox)
        {
            return Add(new MessageCell(serviceNumber.ToString(), messageNumber.ToString(), messageClass, null, parent) { ServiceNumber = serviceNumber, MessageNumber = messageNumber, Text = text });
        }

        public IDisposable CreateBulkLoggingGate() { return new BulkLoggingGate(); }

        public void InitActiveMessageList() { m_ActiveMessageList = new MessageList(); }

        public void MakeMessageListViewsVisible() { }

        public void SetShallAddToMessageList(bool shallAdd) { m_ShallAddToMessageList = shallAdd; }

        public void SetShallDisplayMessageBox(bool shallDisplay) { m_ShallDisplayMessageBox = shallDisplay; }

        public void SetShallDisplayMessageBox(MessageClass messageClass, bool shallDisplay)
        {
            if (shallDisplay)
            {
                m_MessageBoxClasses.Add(messageClass);
            }
            else
            {
                m_MessageBoxClasses.Remove(messageClass);
            }
        }

        public void Dispose() { IsDisposed = true; }

        private IMessageCell Add(MessageCell cell)
        {
            if (m_ShallAddToMessageList && cell.ParentMessage == null)
            {
                m_ActiveMessageList.Add(cell);
            }
            LastMessage = cell;
            m_Service?.OnFeedbackLogged(this, cell);
            return cell;
        }

        private sealed class BulkLoggingGate : IDisposable
        {
            public void Dispose() { }
        }
    }

    /// <summary>The feedback service: a default context, named contexts, and the FeedbackLogged notification.</summary>
    public partial class StandardFeedbackService : IFeedbackService
    {
        private readonly Dictionary<string, FeedbackContext> m_Contexts = new Dictionary<string, FeedbackContext>();

        public StandardFeedbackService()
        {
            DefaultContext = new FeedbackContext(string.Empty, this);
        }

        public IFeedbackContext DefaultContext { get; private set; }

        public event EventHandler<FeedbackLoggedEventArgs> FeedbackLogged;

        public IFeedbackContext CreateFeedbackContext(string name)
        {
            FeedbackContext context;
            if (!m_Contexts.TryGetValue(name ?? string.Empty, out context) || context.IsDisposed)
            {
                m_Contexts[name ?? string.Empty] = context = new FeedbackContext(name, this);
            }
            return context;
        }

        public IMessageCell CreateMessageCell(string serviceId, string messageId, IMessageCell parent, MessageCellParameters parameters)
        {
            return new MessageCell(serviceId, messageId, MessageClass.Information, parameters, parent);
        }

        internal void OnFeedbackLogged(IFeedbackContext context, IMessageCell cell)
        {
            FeedbackLogged?.Invoke(this, new FeedbackLoggedEventArgs { Context = context, Cell = cell });
        }
    }
}
