/*
 * Exposes one Int32 attribute, TimeSpan, in slot 0 of a core object. The getter reads inside the
 * StateEnterForRead using scope, and the setter calls ProtectedSetAttributeWithStateHandling with
 * slot 0 and three true flags.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.TrendWatchModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class ITrendViewAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.TrendWatchModel.ITrendViewAttributes
	{
		internal 	ITrendViewAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255188 )
		{
		}

		#region Attribute TimeSpan

		public int TimeSpan 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 0 );
			}
			set 
			{
				// Any Int32 is passed on, zero and negative values included, with no range check
				// here.
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		#endregion
	}
}
