using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness.Model.Base;
using Siemens.Welrator.Testsuite.Openness.Model.Utility;
using System;
using System.Threading;
using CommonObjectIdService = Siemens.Automation.CommonServices.CommonObjectIdService;

namespace Siemens.Welrator.Testsuite.Openness.Model.Browsables
{
	/// <summary>
	/// This class wraps TestResult for servicing feedbacks and session retrieval of Openness.
	/// </summary>
	class TestResultWrapper : ObjectBase
	{
		/// <summary>
		/// Counts and status are fixed at construction. The message list is built once, and the
		/// feedback context is released afterwards.
		/// </summary>
		private IFeedbackContext m_FeedbackContext;
		private PEList<IBrowsable> m_BrowsableList;
		private int m_WarningCount = default;
		private int m_ErrorCount = default;
		private bool m_SuccessfulFinished;

		private IWorkingContext m_WorkingContext;

		/// <summary>
		/// Initializes a new instance of the <see cref="TestResultWrapper"/> class.
		/// </summary>
		/// <param name="feedbackContext">The feedback context.</param>
		/// <param name="executionStatus">status of the Execution.</param>
		/// <exception cref="ArgumentNullException">feedbackContext</exception>
		internal TestResultWrapper(IFeedbackContext feedbackContext, int warningCount, int errorCount, bool executionStatus)
		{
			if (feedbackContext == null)
			{
				throw new ArgumentNullException(nameof(feedbackContext));
			}

			m_FeedbackContext = feedbackContext;
			m_WarningCount = warningCount;
			m_ErrorCount = errorCount;
			m_SuccessfulFinished = executionStatus;
			// Builds the child list at once, so m_BrowsableList is set before any Elements query.
			CreateTestResult();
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
			if (string.IsNullOrEmpty(relationName))
			{
				// Unlike a message wrapper, an empty relation name gives no parent, so this object
				// acts as the root.
				return new BrowsableCollection(collectionBehavior);
			}

			if (string.Equals(relationName, "Elements"))
			{
				// Returns the same wrapper instances each time, since they were created once in
				// CreateTestResult.
				return new BrowsableCollection(m_BrowsableList, collectionBehavior);
			}

			return null;
		}

		/// <summary>
		/// Called when [get property adapter].
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		protected override IPropertyAdapter OnGetPropertyAdapter(string name)
		{
			if (string.Equals(name, "WarningCount"))
			{
				return new PropertyAdapterReadOnly<int>(()=> m_WarningCount);
			}

			if (string.Equals(name, "ErrorCount"))
			{
				return new PropertyAdapterReadOnly<int>(()=> m_ErrorCount);
			}

			if (string.Equals(name, "SuccessfulFinished"))
			{
				return new PropertyAdapterReadOnly<bool>(()=> m_SuccessfulFinished);
			}

			if (string.Equals(name, "Icon"))
			{
				return new PropertyAdapterReadOnly<TestResultIcon>(Icon);
			}

			return null;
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
				if (m_WorkingContext == null)
				{
					m_WorkingContext = Siemens.Automation.Basics.WorkingContext.ApplicationWorkingContextInBusinessLogic;
				}

				return m_WorkingContext;
			}
		}

		/// <summary>
		/// Called when [resolver dlc id].
		/// </summary>
		/// <returns></returns>
		protected override string OnResolverId()
		{
			return "TestResultWrapper";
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
			writer.WriteString(commonObject?.ToString() + "TestResultWrapper");
			// No parent object is returned here, whereas a message wrapper returns its parent.
			return default;
		}

		/// <summary>
		/// Populates the feedback messages into the children messages
		/// </summary>
		internal void CreateTestResult()
		{
			// Atomically takes and clears the context, so a second call does nothing and the list
			// is never rebuilt or duplicated.
			IFeedbackContext feedback = Interlocked.Exchange(ref m_FeedbackContext, null);

			if (feedback != null)
			{
				IMessageList messageList = feedback.ActiveMessageList;
				// The list captures the active messages at this moment; messages added later are
				// not reflected.
				m_BrowsableList = new PEList<IBrowsable>(messageList.Count);
				foreach (IMessageCell messageCell in messageList)
				{
					m_BrowsableList.Add(new TestResultMessageWrapper(messageCell, this));
				}
			}
		}

		/// <summary>
		/// Readonly property of Icon providing the execution status of the Testsuite
		/// </summary>
		/// <returns>test result type</returns>
		private TestResultIcon Icon()
		{
			// Precedence is failed run, then errors, then warnings. A finished run with 0 errors
			// and 3 warnings gives Warning; an unfinished run gives Error whatever the counts.
			if (!m_SuccessfulFinished)
			{
				return TestResultIcon.Error;
			}

			if (m_ErrorCount != 0)
			{
				return TestResultIcon.Error;
			}

			if (m_WarningCount != 0)
			{
				return TestResultIcon.Warning;
			}
			return TestResultIcon.Success;
		}
	}
}
