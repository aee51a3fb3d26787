using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness.Model.Base;
using Siemens.Welrator.Testsuite.Openness.Model.Utility;
using System;
using System.Globalization;
using CommonObjectIdService = Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Welrator.Testsuite.Openness.Model.Browsables
{
	/// <summary>
	/// Wrapper for the messages of TestResultWrapper
	/// </summary>
	class TestResultMessageWrapper : ObjectBase
	{
		/// <summary>
		/// Each wrapper keeps its parent, so a message tree can be walked up (empty relation name)
		/// and down (Elements).
		/// </summary>
		private readonly IMessageCell m_MessageCell;
		private readonly IBrowsable m_Parent;

		private IWorkingContext m_WorkingContext;

		/// <summary>
		/// Initializes a new instance of the <see cref="TestResultMessageWrapper"/> class.
		/// </summary>
		/// <param name="messageCell">The message cell.</param>
		/// <param name="parent">The parent.</param>
		/// <exception cref="ArgumentNullException">
		/// messageCell
		/// or
		/// parent
		/// </exception>
		internal TestResultMessageWrapper(IMessageCell messageCell, IBrowsable parent)
		{
			if (messageCell == null)
			{
				throw new ArgumentNullException(nameof(messageCell));
			}

			if (parent == null)
			{
				throw new ArgumentNullException(nameof(parent));
			}

			m_MessageCell = messageCell;
			m_Parent = parent;
		}

		/// <summary>
		/// Called when [get browsable relation objects].
		/// </summary>
		/// <param name="relationName">Name of the relation.</param>
		/// <param name="filter">The filter.</param>
		/// <param name="collectionBehavior">The collection behavior.</param>
		/// <returns></returns>
		protected override IBrowsableCollection OnGetRelatedObjects(string relationName, IBrowsingFilter filter, BrowsableCollectionBehavior collectionBehavior)
		{
			// A null or empty relation name means the parent link and yields a one-entry
			// collection.
			if (string.IsNullOrEmpty(relationName))
			{
				return new BrowsableCollection(new IBrowsable[] { m_Parent }, collectionBehavior);
			}

			if (string.Equals(relationName, "Elements"))
			{
				// Children are wrapped afresh on every request, so repeated queries return
				// distinct wrapper instances.
				IMessageList messageList = m_MessageCell.ChildrenMessage;
				if (messageList == null)
				{
					// A message without children gives an empty collection, not an error.
					return new BrowsableCollection(collectionBehavior);
				}

				var children = new PEList<IBrowsable>(messageList.Count);
				foreach (IMessageCell childMessageCell in messageList)
				{
					children.Add(new TestResultMessageWrapper(childMessageCell, this));
				}

				return new BrowsableCollection(children, collectionBehavior);
			}

			// Any other relation name returns null, which ObjectBase turns into
			// NotSupportedException.
			return null;
		}

		/// <summary>
		/// Called when [get property adapter].
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		protected override IPropertyAdapter OnGetPropertyAdapter(string name)
		{
			if (string.Equals(name, "Icon"))
			{
				return new PropertyAdapterReadOnly<TestResultIcon>(Icon);
			}

			if (string.Equals(name, "Path"))
			{
				return new PropertyAdapterReadOnly<string>(Path);
			}

			if (string.Equals(name, "Description"))
			{
				return new PropertyAdapterReadOnly<string>(Description);
			}
			if (string.Equals(name, "WarningCount"))
			{
				return new PropertyAdapterReadOnly<int>(()=> m_MessageCell.WarningCount);
			}

			if (string.Equals(name, "ErrorCount"))
			{
				return new PropertyAdapterReadOnly<int>(()=> m_MessageCell.ErrorCount);
			}

			if (string.Equals(name, "Timestamp"))
			{
				return new PropertyAdapterReadOnly<DateTime>(()=> m_MessageCell.Timestamp);
			}

			// Unknown property names return null, which ObjectBase reports as
			// NotSupportedException.
			return null;
		}

		/// <summary>
		/// Called when [resolver dlc id].
		/// </summary>
		/// <returns></returns>
		protected override string OnResolverId()
		{
			return "TestResultMessageWrapper";
		}

		/// <summary>
		/// Called when [write id].
		/// </summary>
		/// <param name="commonObject">The common object.</param>
		/// <param name="format">The format.</param>
		/// <param name="writer">The writer.</param>
		/// <returns></returns>
		protected override object OnWriteId(object commonObject, CommonObjectIdService.CommonObjectIdFormat format, CommonObjectIdService.Provider.ICommonObjectIdWriter writer)
		{ 
			// The id text is the common object's text followed by the type name. A null object
			// gives only the type name.
			writer.WriteString(commonObject?.ToString() + "TestResultMessageWrapper");
			return m_Parent;
		}

		/// <summary>
		/// Gets the working context.
		/// </summary>
		/// <value>
		/// The working context.
		/// </value>
		protected override IWorkingContext WorkingContext
		{
			get
			{
				// Falls back to the application working context on first use. Nothing else in this
				// class sets the field, so every instance uses that context.
				if (m_WorkingContext == null)
				{
					m_WorkingContext = Siemens.Automation.Basics.WorkingContext.ApplicationWorkingContextInBusinessLogic;
				}

				return m_WorkingContext;
			}
		}

		/// <summary>
		/// Readonly property of Icon providing the type of the message
		/// </summary>
		/// <returns>tesst result type</returns>
		private TestResultIcon Icon()
		{
			// Several message classes share one icon: Reminder and UserInfo show as Information,
			// and Exception shows as Error. Any other class throws when Icon is read.
			switch (m_MessageCell.CollectFeedbackMessageClass)
			{
				case MessageClass.Information:
				case MessageClass.Reminder:
				case MessageClass.UserInfo: return TestResultIcon.Information;
				case MessageClass.Warning: return TestResultIcon.Warning;
				case MessageClass.Error:
				case MessageClass.Exception: return TestResultIcon.Error;
				case MessageClass.Success: return TestResultIcon.Success;
				default: throw new NotSupportedException("MessageClass is not supported.");
			}
		}

		/// <summary>
		/// Readonly property of path pointing out the location of the message
		/// </summary>
		private string Path()
		{
			// Null when the message has no location navigator or no location text.
			MultiLanguageString locationText = m_MessageCell.LocationNavigator?.LocationText;
			if (locationText == null)
			{
				return null;
			}

			return locationText.ToString(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Readonly property of description specifying the message.
		/// </summary>
		private string Description()
		{
			// Rendered in the current UI culture; a message without text gives null.
			return m_MessageCell.Text?.ToString(CultureInfo.CurrentUICulture);
		}
	}
}
