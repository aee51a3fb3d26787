/*
 * Exposes five attributes of one core object by slot index: Color and CycleTime, Int32 values, in
 * slots 0 and 1; Emphasis, a bool, in slot 2; and PointStyle and ValueItemType, bytes, in slots 3
 * and 4. Reads run inside the StateEnterForRead using scope. Writes go through
 * ProtectedSetAttributeWithStateHandling with the index and three true flags.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.TrendWatchModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class ICurveAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.TrendWatchModel.ICurveAttributes
	{
		internal 	ICurveAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255187 )
		{
		}

		#region Attribute Color

		public int Color 
		{
			get 
			{
				// Color comes back as one Int32 as stored, and this class does no conversion to a
				// color type.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 0 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		#endregion

		#region Attribute CycleTime

		public int CycleTime 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 1 );
			}
			set 
			{
				// Any Int32 is passed on, zero and negative cycle times included, with no range
				// check here.
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Emphasis

		public bool Emphasis 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 2 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		#endregion

		#region Attribute PointStyle

		public byte PointStyle 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 3 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}

		#endregion

		#region Attribute ValueItemType

		public byte ValueItemType 
		{
			get 
			{
				// Returned as a raw byte with no mapping to named item types in this class.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 4 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}

		#endregion
	}
}
