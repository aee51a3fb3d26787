/*
 * Pairs a domain grid object with the name of the XML file that holds its grid layout, so both
 * travel together as one settings object. The grid reference can be replaced later through the
 * property setter, while the file name is set only by the constructor and is read-only afterwards.
 * Neither value is checked, so either may be null.
 */
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using System.Xml.XPath;
using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Automation.ReleaseManagement;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ExtensionMethods;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    ///保存domainGridConfigSettings
    /// </summary>
	internal sealed class DomainGridConfigSettings
	{
		//格线管理类IDomainGrid对象
		private IDomainGrid m_SaveDomainGrid = null;

		public IDomainGrid SaveDomainGrid
		{
			get
			{
				return m_SaveDomainGrid;
			}
			set
			{
				m_SaveDomainGrid = value;
			}
		}

		private string m_GridLayoutXmlFileName = null;

		public string GridLayoutXmlFileName
		{
			get
			{
				return m_GridLayoutXmlFileName;
			}

		}

		public DomainGridConfigSettings(IDomainGrid domainGrid,string xmlFileName)
		{
			m_SaveDomainGrid = domainGrid;
			m_GridLayoutXmlFileName = xmlFileName;
		}
	}
}
