/*
 * Exposes one bool attribute, Active, in slot 0 of a core object. The getter reads inside the
 * StateEnterForRead using scope, and the setter calls ProtectedSetAttributeWithStateHandling with
 * slot 0 and three true flags.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.TrendWatchModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class IWatchValueAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.TrendWatchModel.IWatchValueAttributes
	{
		internal 	IWatchValueAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255185 )
		{
		}

		#region Attribute Active

		public bool Active 
		{
			get 
			{
				// This class keeps no cached copy of the flag, so each read goes to the base class
				// again.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 0 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}
		#endregion
	}
}
