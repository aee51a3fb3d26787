/*
 * Exposes sixteen attributes of one core object in slots 0 to 15, numbered in alphabetical
 * property order: bools, bytes, strings and two array types. Bools, bytes and strings use typed
 * getters, while Bounds and Subrange are read as object and cast. All reads run inside the using
 * scope of StateEnterForRead. All writes go through ProtectedSetAttributeWithStateHandling with
 * the slot index and three true flags.
 */
using System;

namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class IIOVariableAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.IIOVariableAttributes
	{
		/// <summary>
		/// Adds no fields, so every property below keeps no state of its own and goes to the base
		/// class by slot index on each access.
		/// </summary>
		internal 	IIOVariableAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, (global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId)5255177 )
		{
		}

		#region Attribute Assignable

		public bool Assignable 
		{
			get 
			{
				// The scope from StateEnterForRead is disposed when the return leaves the using
				// block, including when the read throws.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 0 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Bounds

		public global::Siemens.Automation.ObjectFrame.CoreArrayInt32 Bounds 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return (global::Siemens.Automation.ObjectFrame.CoreArrayInt32)ProtectedGetAttribute( 1 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		#endregion

		#region Attribute DataType

		public byte DataType 
		{
			get 
			{
				// Returned as a raw byte with no mapping to a named type in this class.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 2 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		#endregion

		#region Attribute FirstNumber

		public byte FirstNumber 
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

		#region Attribute Flags

		public byte Flags 
		{
			get 
			{
				// Returned as one byte, and this class neither splits nor checks the individual
				// bits.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 4 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}

		#endregion

		#region Attribute ForTest

		public bool ForTest 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 5 );
			}
			set 
			{
				// Assignable, ForTest, Invisible and Parameterizable are separate bool slots 0, 5,
				// 6 and 10, so setting one does not change another in this class.
				this.ProtectedSetAttributeWithStateHandling( 5, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Invisible

		public bool Invisible 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 6 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 6, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Kind

		public byte Kind 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 7 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 7, value, true, true, true );
			}
		}

		#endregion

		#region Attribute MaxInstances

		/// <summary>
		/// Nothing here keeps MinInstances at or below MaxInstances, because each byte slot is set
		/// on its own.
		/// </summary>
		public byte MaxInstances 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 8 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 8, value, true, true, true );
			}
		}

		#endregion

		#region Attribute MinInstances

		public byte MinInstances 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 9 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 9, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Parameterizable

		public bool Parameterizable 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 10 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 10, value, true, true, true );
			}
		}

		#endregion

		#region Attribute SectionType

		public byte SectionType 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 11 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 11, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Subrange

		public global::Siemens.Automation.ObjectFrame.CoreArrayString Subrange 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return (global::Siemens.Automation.ObjectFrame.CoreArrayString)ProtectedGetAttribute( 12 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 12, value, true, true, true );
			}
		}

		#endregion

		#region Attribute TypeName

		public string TypeName 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 13 );
			}
			set 
			{
				// Strings are handed over unchanged, and this setter rejects neither null nor
				// empty text.
				this.ProtectedSetAttributeWithStateHandling( 13, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Unit

		public string Unit 
		{
			get 
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 14 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 14, value, true, true, true );
			}
		}

		#endregion

		#region Attribute Value

		public string Value 
		{
			get 
			{
				// Returns the stored text as it is, and nothing here parses it against DataType,
				// TypeName or Unit.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 15 );
			}
			set 
			{
				this.ProtectedSetAttributeWithStateHandling( 15, value, true, true, true );
			}
		}
		#endregion
	}
}
