/*
 * Exposes six Int32 attributes of one core object as properties, bound to slot indexes 0 to 5 in
 * declaration order. Every getter reads inside the using scope returned by StateEnterForRead, so
 * that scope is disposed even if the read throws. Every setter passes its value, the same slot
 * index and three true flags to ProtectedSetAttributeWithStateHandling.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class ICfcAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.ICfcAttributes
	{
		/// <summary>
		/// Passes the core object and a fixed attribute set id to FixedAttributeSet, and every slot
		/// index below is read and written through that base.
		/// </summary>
		internal 	ICfcAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255176 )
		{
		}

		#region Attribute Columns

		public int Columns 
		{
			get 
			{
				// A getter and its setter must use the same index, because changing one alone
				// would read a different slot than is written.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 0 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		#endregion

		#region Attribute MarginLines

		public int MarginLines 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 1 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		#endregion

		#region Attribute MarginMode

		public int MarginMode 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 2 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		#endregion

		#region Attribute MarginSize

		public int MarginSize 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 3 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}

		#endregion

		#region Attribute PageSize

		public int PageSize 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 4 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Rows

		public int Rows 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 5 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 5, value, true, true, true );
			}
		}
		#endregion
	}
}
