using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace PEOFGC.Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
	internal sealed class ISequenceRowImplementation : FixedAttributeSet, ISequenceRow
	{
		internal ISequenceRowImplementation(ICoreObject myCoreObject) : 
				base(myCoreObject, (AttributeSetId)33554459)
		{
		}
		
		public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ActionType Action
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return ((global::Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ActionType)(base.ProtectedGetAttributeEnumByte(0)));
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
			}
		}
		
		public System.String Address
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeString(1);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(1, value, true, true, true);
			}
		}
		
		public System.Boolean Empty
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(2);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(2, value, true, true, true);
			}
		}
		
		public System.Boolean HasConflictingAddress
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(3);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(3, value, true, true, true);
			}
		}
		
		public System.String InvalidTime
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeString(4);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(4, value, true, true, true);
			}
		}
		
		public System.Boolean LastRow
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(5);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(5, value, true, true, true);
			}
		}
		
		public System.String Name
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeString(6);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(6, value, true, true, true);
			}
		}
		
		public global::Siemens.Automation.ObjectFrame.CoreBlob Parameter
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return ((global::Siemens.Automation.ObjectFrame.CoreBlob)(base.ProtectedGetAttribute(7)));
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(7, value, true, true, true);
			}
		}
		
		public System.Boolean RunningStep
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(8);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(8, value, true, true, true);
			}
		}
		
		public System.Int32 Time
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeInt32(9);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(9, value, true, true, true);
			}
		}
		
		public System.Boolean TimeIsValid
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(10);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(10, value, true, true, true);
			}
		}
		
		public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Model.UnitType Unit
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return ((global::Siemens.Welrator.PlcSim.BL.ObjectModel.Model.UnitType)(base.ProtectedGetAttributeEnumByte(11)));
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(11, value, true, true, true);
			}
		}
		
		public System.Boolean Valid
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeBool(12);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(12, value, true, true, true);
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
	internal sealed class ISimAppObjectImplementation : FixedAttributeSet, ISimAppObject
	{
		internal ISimAppObjectImplementation(ICoreObject myCoreObject) : 
				base(myCoreObject, (AttributeSetId)33554434)
		{
		}
		
		public System.Int32 CreatedNativeObjectVersion
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeInt32(0);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
			}
		}
		
		public System.Int32 ModifiedNativeObjectVersion
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeInt32(1);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(1, value, true, true, true);
			}
		}
		
		public System.Int32 NativeObjectVersion
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeInt32(2);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(2, value, true, true, true);
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.4302.1")]
	internal sealed class ISimAppProjectPropertiesImplementation : FixedAttributeSet, ISimAppProjectProperties
	{
		internal ISimAppProjectPropertiesImplementation(ICoreObject myCoreObject) : 
				base(myCoreObject, (AttributeSetId)33554435)
		{
		}
		
		public System.String DeviceAddress
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeString(0);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(0, value, true, true, true);
			}
		}
		
		public System.Int32 Family
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeInt32(1);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(1, value, true, true, true);
			}
		}
		
		public System.String ProjectVersion
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeString(2);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(2, value, true, true, true);
			}
		}
		
		public System.String ProtocolSelected
		{
			get
			{
				using (this.StateEnterForRead())
				{
					return base.ProtectedGetAttributeString(3);
				}
			}
			set
			{
				base.ProtectedSetAttributeWithStateHandling(3, value, true, true, true);
			}
		}
	}
}
