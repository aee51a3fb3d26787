/*
 * Sets m_ConnectionType to Source, so the inherited AddAttributes reads the object linked through
 * id 30503 and names its path attribute Source.
 */
using System.Xml;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ObjectFrame.Meta;
using XmlUtil = Siemens.Automation.Basics.Xml.XmlUtil;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Automation.AutomationInterface
{
	public class SinkAssignmentAdapter : AssignmentAdapter
	{
		public SinkAssignmentAdapter()
		{
			m_ConnectionType = ConnectionKind.Source;
		}
	}
}
