/*
 * Exposes six attributes of one core object by slot index: Family, a string, in slot 0;
 * ForcingEnabled and HasSymbolicReferences, bools, in slots 1 and 2; InitialMainTaskMode, a byte,
 * in slot 3; InitialTasks, a string array, in slot 4; and Kind, a byte, in slot 5. Reads run
 * inside the StateEnterForRead using scope. Writes go through
 * ProtectedSetAttributeWithStateHandling with the index and three true flags.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class IOrganizationUnitAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IOrganizationUnitAttributes
	{
		internal 	IOrganizationUnitAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255174 )
		{
		}

		#region Attribute Family

		public string Family 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 0 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		#endregion

		#region Attribute ForcingEnabled

		public bool ForcingEnabled 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 1 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		#endregion

		#region Attribute HasSymbolicReferences

		public bool HasSymbolicReferences 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 2 );
			}
			set 
			{
				// The setter only stores the flag, and nothing in this class derives it from other
				// attributes.
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		#endregion

		#region Attribute InitialMainTaskMode

		public byte InitialMainTaskMode 
		{
			get 
			{
				// Nothing here ties InitialMainTaskMode to the entries in InitialTasks, so the two
				// slots are set independently.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 3 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}

		#endregion

		#region Attribute InitialTasks

		public global::Siemens.Automation.ObjectFrame.CoreArrayString InitialTasks 
		{
			get 
			{
				// The stored object is cast to CoreArrayString, and a value of another type throws
				// InvalidCastException.
				using( this.StateEnterForRead() )
					return (global::Siemens.Automation.ObjectFrame.CoreArrayString)ProtectedGetAttribute( 4 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Kind

		public byte Kind 
		{
			get 
			{
				// Returned as a raw byte with no range check beyond what a byte can hold.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 5 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 5, value, true, true, true );
			}
		}
		#endregion
	}
}
