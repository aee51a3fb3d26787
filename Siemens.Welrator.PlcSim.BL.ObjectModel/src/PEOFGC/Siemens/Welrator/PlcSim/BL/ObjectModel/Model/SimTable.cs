using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
	internal sealed class ISimTableImplementation : FixedAttributeSet, ISimTable
	{
		
		internal ISimTableImplementation(ICoreObject myCoreObject) : 
				base(myCoreObject, (AttributeSetId)33554443)
		{
		}
		
		public System.Boolean MemoryOperationsEnabled
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(0);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
	internal sealed class ISimTableRowImplementation : FixedAttributeSet, ISimTableRow
	{
		
		internal ISimTableRowImplementation(ICoreObject myCoreObject) : 
				base(myCoreObject, (AttributeSetId)33554453)
		{
		}
		
		public System.Boolean ConsistentModifyEnabled
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(0);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
			}
		}
	}
}
