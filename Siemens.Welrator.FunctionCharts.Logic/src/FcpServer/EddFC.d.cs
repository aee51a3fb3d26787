using System;
using System.Runtime.InteropServices;


namespace Siemens.Welrator.FunctionCharts.FcpServer
{
	//---------------------------------------------------------------------------
	internal enum ElementFlag
	{
		/// <summary>
		/// Values are explicit and consecutive from 0 to 4; Undefined is 0, so default(ElementFlag)
		/// is Undefined.
		/// </summary>
		Undefined			= 0x00,
		Default				= 0x01,
		ExecuteAtBegin		= 0x02,
		ExecuteAtEnd		= 0x03,
		ExecuteAtEndOfCycle	= 0x04
	};

	//---------------------------------------------------------------------------
	//IDs for detecting modifications
	[ StructLayout(LayoutKind.Sequential, Pack=1) ]
	internal struct ObjectID
	{
		/// <summary>
		/// Sequential with Pack=1: two UInt32 fields take exactly 8 bytes with no padding. Field
		/// order must stay as it is for the native layout.
		/// </summary>
		internal UInt32 m_ContextId;
		internal UInt32 m_NodeId;
	};

	//---------------------------------------------------------------------------
	//ServerIteratorBase
	[ StructLayout(LayoutKind.Sequential, Pack=1) ]
	internal struct Iterator
	{
		/// <summary>
		/// Holds a single native pointer, so its size follows process bitness (4 or 8 bytes).
		/// </summary>
		internal IntPtr m_Data;
	};

	/// <summary>
	/// Values are implicit from OK = 0, so inserting a member shifts every later code; append new
	/// codes at the end.
	/// </summary>
	public enum ErrorCode
	{
		OK,             	// no error occurred		    
		NoMemory,       	// out of memory		        
		ProgrammingError,	// internal programming error
		WrongObjectType, 	// can not handle this type of object		        
		FunctionNotSupported, // This function is not supported
        OnlySupportedInDebug, // This function is only supported in online mode or in debug mode
        SOME_ERROR, // a new type of error needs to be defined
        Warning_FlowPositionsNotChanged, // Warning: ControlFlow Positions not changed!
    };
};
