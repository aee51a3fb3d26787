/*
 * Exposes seven attributes of one core object by slot index: Digital, a bool, in slot 0;
 * Extension, a byte, in slot 1; Max and Min, doubles, in slots 2 and 3; Mode and Position, bytes,
 * in slots 4 and 5; and Unit, a string, in slot 6. Reads run inside the StateEnterForRead using
 * scope. Writes go through ProtectedSetAttributeWithStateHandling with the index and three true
 * flags.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.TrendWatchModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class IAxisAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.TrendWatchModel.IAxisAttributes
	{
		internal 	IAxisAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255186 )
		{
		}

		#region Attribute Digital

		public bool Digital 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 0 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Extension

		public byte Extension 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 1 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Max

		public double Max 
		{
			get 
			{
				// Max and Min are separate slots, and nothing here keeps Min below Max. Setting
				// Min to 10 and Max to 5 passes both values to the base unchanged.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeDouble( 2 );
			}
			set 
			{
				// Doubles go to the base as given, NaN and infinity included, with no check in
				// this class.
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Min

		public double Min 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeDouble( 3 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Mode

		public byte Mode 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 4 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Position

		public byte Position 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 5 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 5, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Unit

		public string Unit 
		{
			get 
			{
				// Returned as stored, and no check ties the unit text to Min or Max.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 6 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 6, value, true, true, true );
			}
		}
		#endregion
	}
}
