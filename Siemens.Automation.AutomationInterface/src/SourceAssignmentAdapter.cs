/*
 * Sets m_ConnectionType to Sink, so the inherited AddAttributes reads the object linked through id
 * 30504 and names its path attribute Sink.
 */
using System.Xml;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ObjectFrame.Meta;
using XmlUtil=Siemens.Automation.Basics.Xml.XmlUtil;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Automation.AutomationInterface
{
	public class SourceAssignmentAdapter : AssignmentAdapter
	{
		public SourceAssignmentAdapter()
		{
			m_ConnectionType = ConnectionKind.Sink;
		}
	}
}
