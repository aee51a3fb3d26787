/*
 * Exposes two attributes of one core object: DataType, a byte in slot 0, and Representation, a
 * string in slot 1. Getters read inside the StateEnterForRead using scope, and setters call
 * ProtectedSetAttributeWithStateHandling with the same index and three true flags.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class IExternalVariableAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IExternalVariableAttributes
	{
		internal 	IExternalVariableAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255184 )
		{
		}

		#region Attribute DataType

		public byte DataType 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 0 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Representation

		public string Representation 
		{
			get 
			{
				// Returns the stored string as it is, with no null or empty check in this getter.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 1 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}
		#endregion
	}
}
