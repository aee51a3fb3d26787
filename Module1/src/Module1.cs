/*
 * Connects native C++ structures to managed code. It wraps native library calls for archives,
 * strings, pointer arrays and the registry, forwards browser and adapter requests from native
 * mediator structs to managed mediator classes, and keeps the module's load and unload
 * bookkeeping. The browser methods and several adapter methods read an int instance id from the
 * first four bytes of the native struct, pass it to the managed side, and convert strings and
 * result codes along the way. Loading runs through LanguageSupportInitialize: it keeps a failure
 * message in a GcRoot, increments vz, and on failure rethrows as ModuleLoadException carrying the
 * last stored message. DomainUnload and Cleanup undo this by decrementing vz, while the
 * _initatexit methods need InitializeLock to succeed before they allocate their encoded exit
 * lists.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using ATL;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for the whole domain, so
	/// native code can hold pointers to them. DomainUnload swaps uninitialized from 0 to 1 with
	/// Interlocked.Exchange, so only the first unload event runs teardown; ResetUninitialized sets
	/// it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitialized;

	/// <summary>
	/// The Progress fields are set back to NotStarted only by the matching Reset methods below.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress initializedVtables;

	[FixedAddressValueType]
	internal static Progress initializedNative;

	/// <summary>
	/// DomainUnload does nothing while this is 0, and ResetInitialized writes 0 to it.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;

	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static Progress initializedPerProcess;

	[FixedAddressValueType]
	internal static Progress initializedPerAppDomain;

	/// <summary>
	/// _initatexit_app_domain sets this to the same encoded address as __onexitbegin_app_domain.
	/// Both hold EncodePointer results, so they must go through DecodePointer before being
	/// dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// GetLockHandle turns a non-null value here into a GCHandle, and SetLockObject clears it
	/// before it calls ajw.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* lockHandle;

	/// <summary>
	/// AddLockRef increments this and RemoveLockRef decrements it. AddLockRef resets it to 0 only
	/// when it creates a new lock object, so the first InitializeLock leaves it at 1.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// The capacity is 32 for a 256-byte block: 256 / 32 gives 8 bytes for each function-pointer
	/// entry.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// This reverses EncodePointer, so any address stored by the _initatexit methods has to pass
	/// through here before use.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint ArchiveRead(CArchive* p0, void* p1, uint p2);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AfxThrowArchiveException(int p0, sbyte* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ArchiveWrite(CArchive* p0, void* p1, uint p2);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* NewArray(ulong p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AfxThrowInvalidArgException();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong ArchiveReadCount(CArchive* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ArchiveWriteCount(CArchive* p0, ulong p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CStringT* StringAssign(CStringT* p0, ushort* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int RegQueryValueExA(HKEY__* p0, sbyte* p1, uint* p2, uint* p3, byte* p4, uint* p5);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern HINSTANCE__* AfxLoadLibrary(sbyte* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CStringT* StringAssign(CStringT* p0, sbyte* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CStringT* StringConstruct(CStringT* p0, sbyte* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int RegCloseKey(HKEY__* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int RegEnumKeyA(HKEY__* p0, uint p1, sbyte* p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int RegOpenKeyExA(HKEY__* p0, sbyte* p1, uint p2, uint p3, HKEY__** p4);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* StringDataGetBuffer(CStringData* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _mbscmp(byte* p0, byte* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, ushort* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CStringT* StringAssign(CStringT* p0, CStringT* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern CStringT* StringConstruct(CStringT* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void StringDestruct(CStringT* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AfxThrowMemoryException();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _invalid_parameter_noinfo();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern CStringT* StringConstruct(CStringT* p0, CStringT* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int* _errno();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DeleteArray(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DeleteArray(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0, ulong p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PtrArraySetAtGrow(CPtrArray* p0, long p1, void* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PtrArrayDestruct(CPtrArray* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern CPtrArray* PtrArrayConstruct(CPtrArray* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern HICON__* CopyIcon(HICON__* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AI_MemoryDeallocate(void* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* AI_MemoryAllocate(int p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int strcpy_s(sbyte* p0, ulong p1, sbyte* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int DestroyIcon(HICON__* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern CStringData* StringDataConstruct(CStringData* p0, IAtlStringMgr* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern IAtlStringMgr* AfxGetStringManager();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void StringDataRelease(CStringData* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int InitCriticalSectionEx(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CAtlComModule* AtlComModuleConstruct(CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AtlComModuleTerm(CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AtlComModuleDestruct(CAtlComModule* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void free(void* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int AfxIsModuleDll();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern HINSTANCE__* AfxGetInstanceHandleHelper();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void terminate();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void _cexit();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void abort();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void __security_init_cookie();

	/// <summary>
	/// Passing -1 as the source length makes the conversion read through the terminator and write
	/// it too. length is the capacity of mbcs in bytes, and the returned count is discarded, so the
	/// caller cannot tell a truncated or failed conversion from a good one.
	/// </summary>
	internal unsafe static void UnicodeToMultibyte(ushort* unicode, sbyte* mbcs, int length)
	{
		WideCharToMultiByte(0u, 0u, unicode, -1, mbcs, length, null, null);
	}

	/// <summary>
	/// length counts ushort slots in unicode. With -1 as the source length the terminator is
	/// copied, so a 5-byte string needs length of at least 6.
	/// </summary>
	internal unsafe static void MultibyteToUnicode(sbyte* mbcs, ushort* unicode, int length)
	{
		MultiByteToWideChar(0u, 0u, mbcs, -1, unicode, length);
	}

	/// <summary>
	/// xe always runs on p, and bit 0 of flags decides whether the 16 bytes are also released. For
	/// example, flags 1 releases them and flags 0 does not. p is returned either way.
	/// </summary>
	internal unsafe static void* BaseBrowserInfoDeletingDestructor(CBaseBrowserInfo* p, uint flags)
	{
		xe(p);
		if ((flags & 1) != 0)
		{
			delete(p, 16uL);
		}
		void* result = p;
		return result;
	}

	internal unsafe static void BrowserInfoArrayRemoveAll(CBrowserInfoArray* p)
	{
		ze(p, 0L, -1L);
	}

	internal unsafe static CBaseBrowserInfo** BrowserInfoArrayElementAt(CBrowserInfoArray* p, long nIndex)
	{
		CBaseBrowserInfo** result = zf(p, nIndex);
		return result;
	}

	internal unsafe static void ObjectDump(CObject* p, CDumpContext* dc)
	{
	}

	internal unsafe static void ObjectAssertValid(CObject* p)
	{
	}

	/// <summary>
	/// A short read turns into an archive exception with code 3. For example, asking for 8 bytes
	/// and getting 5 throws instead of returning a partly filled lpBuf.
	/// </summary>
	internal unsafe static void ArchiveEnsureRead(CArchive* p, void* lpBuf, uint nCount)
	{
		uint num = ArchiveRead(p, lpBuf, nCount);
		if (num != nCount)
		{
			AfxThrowArchiveException(3, null);
		}
	}

	/// <summary>
	/// Codes 0 and 80 return normally. Code 12 throws a memory exception, and codes 22, 34 and
	/// every other value throw an invalid-argument exception. For example, 80 comes back as 80,
	/// while 5 goes to the default branch and throws.
	/// </summary>
	internal static int AfxCrtErrorCheck(int error)
	{
		int num = error;
		switch (num)
		{
		default:
			AfxThrowInvalidArgException();
			break;
		case 12:
			AfxThrowMemoryException();
			break;
		case 22:
		case 34:
			AfxThrowInvalidArgException();
			break;
		case 0:
		case 80:
			break;
		}
		int result = error;
		return result;
	}

	/// <summary>
	/// zr's return code goes to AfxCrtErrorCheck, so any code other than 0 or 80 becomes an MFC
	/// exception here, not a return value.
	/// </summary>
	internal unsafe static void CheckedMemcpy(void* _S1, ulong _S1max, void* _S2, ulong _N)
	{
		AfxCrtErrorCheck(zr(_S1, _S1max, _S2, _N));
	}

	internal unsafe static void ObjectDelete(void* p)
	{
		delete(p);
	}

	/// <summary>
	/// The placement form ignores _Size and hands back _Where unchanged, so the caller must supply
	/// storage that is already large enough.
	/// </summary>
	internal unsafe static void* @new(ulong _Size, void* _Where)
	{
		void* result = _Where;
		return result;
	}

	internal unsafe static void ObjectSerialize(CObject* p, CArchive* ar)
	{
	}

	internal unsafe static void ObjectDestruct(CObject* p)
	{
	}

	internal unsafe static CObject* ObjectConstruct(CObject* p)
	{
		return p;
	}

	/// <summary>
	/// The char pointers are reinterpreted as bytes so that _mbscmp compares them as multibyte
	/// strings. Like _mbscmp, it returns a value below, at or above zero.
	/// </summary>
	internal unsafe static int _tcscmp(sbyte* _s1, sbyte* _s2)
	{
		int result = _mbscmp((byte*)_s1, (byte*)_s2);
		return result;
	}

	/// <summary>
	/// A negative instance id in the first int of p skips the managed call, which leaves szText
	/// untouched. Otherwise szName is read as a null-terminated UTF-16 string, and the text the
	/// mediator returns through ref is written into szText by StringToWchar.
	/// </summary>
	internal unsafe static void BrowserTextGet(CCPPBrowserMediator* p, ushort* szName, ushort* szText)
	{
		string text = null;
		string text2 = null;
		text = null;
		text2 = null;
		if (*(int*)p >= 0)
		{
			text = new string((char*)szName);
			Siemens.AutomationInterface.UI.Private.ObjectBrowser.CSBrowserMediator.TextGet((int)(*(int*)p), text, ref text2);
			StringToWchar(szText, text2);
		}
	}

	/// <summary>
	/// Follows the same path as BrowserTextGet but asks the managed mediator for the first tooltip.
	/// A negative id leaves szText unchanged.
	/// </summary>
	internal unsafe static void BrowserTooltip1Get(CCPPBrowserMediator* p, ushort* szName, ushort* szText)
	{
		string text = null;
		string text2 = null;
		text = null;
		text2 = null;
		if (*(int*)p >= 0)
		{
			text = new string((char*)szName);
			Siemens.AutomationInterface.UI.Private.ObjectBrowser.CSBrowserMediator.Tooltip1Get((int)(*(int*)p), text, ref text2);
			StringToWchar(szText, text2);
		}
	}

	/// <summary>
	/// This is the second-tooltip variant, with the same negative-id check and the same write
	/// through StringToWchar.
	/// </summary>
	internal unsafe static void BrowserTooltip2Get(CCPPBrowserMediator* p, ushort* szName, ushort* szText)
	{
		string text = null;
		string text2 = null;
		text = null;
		text2 = null;
		if (*(int*)p >= 0)
		{
			text = new string((char*)szName);
			Siemens.AutomationInterface.UI.Private.ObjectBrowser.CSBrowserMediator.Tooltip2Get((int)(*(int*)p), text, ref text2);
			StringToWchar(szText, text2);
		}
	}

	/// <summary>
	/// The native object reference is converted before the call, and only when the instance id is
	/// not negative. The type name that comes back through ref is written into szType.
	/// </summary>
	internal unsafe static void BrowserObjectTypeNameGet(CCPPBrowserMediator* p, ushort* szName, AIObjectReference* pRef, ushort* szType)
	{
		string text = null;
		Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectReference objectReference = default(Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectReference);
		string text2 = null;
		objectReference = default(Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectReference);
		text = null;
		text2 = null;
		if (*(int*)p >= 0)
		{
			objectReference = CPObjectRefToCSObjectRef(pRef);
			text = new string((char*)szName);
			Siemens.AutomationInterface.UI.Private.ObjectBrowser.CSBrowserMediator.ObjectTypeNameGet((int)(*(int*)p), text, objectReference, ref text2);
			StringToWchar(szType, text2);
		}
	}

	internal unsafe static void** PtrArrayElementAt(CPtrArray* p, long nIndex)
	{
		void** result = aae(p, nIndex);
		return result;
	}

	/// <summary>
	/// This dereferences _Destination once and copies into the buffer it points to. No size is
	/// checked, so that buffer must already hold _Source and its terminator.
	/// </summary>
	internal unsafe static ushort* WcsCopy(ushort** _Destination, ushort* _Source)
	{
		ushort* result = __insecure_wcscpy(*_Destination, _Source);
		return result;
	}

	/// <summary>
	/// p is not read. Only *toObject is freed, and it keeps its old value, so the caller must not
	/// free it again.
	/// </summary>
	internal unsafe static void ByteAllocatorDeallocate(AI_ByteAllocator* p, sbyte** toObject)
	{
		AI_MemoryDeallocate(*toObject);
	}

	/// <summary>
	/// The managed instance id from CreateInstance goes into the first int of p. The later adapter
	/// calls read it from there, and AdapterMediatorDestruct hands it back to DeleteInstance.
	/// </summary>
	internal unsafe static CCsAdapterMediator* AdapterMediatorConstruct(CCsAdapterMediator* p)
	{
		*(int*)p = Siemens.AutomationInterface.Logic.Private.CSAdapterMediator.CreateInstance();
		return p;
	}

	internal unsafe static void AdapterMediatorDestruct(CCsAdapterMediator* p)
	{
		Siemens.AutomationInterface.Logic.Private.CSAdapterMediator.DeleteInstance((int)(*(int*)p));
	}

	/// <summary>
	/// The managed ResultCode is mapped by ConvertResultCodeToOvxc, so native callers only ever see
	/// the converted int. AdapterApplicationUnregister follows the same shape.
	/// </summary>
	internal unsafe static int AdapterApplicationRegister(CCsAdapterMediator* p, UAC_TYPE addrType)
	{
		Siemens.AutomationInterface.Logic.Interfaces.ResultCode resultCode = (Siemens.AutomationInterface.Logic.Interfaces.ResultCode)0;
		resultCode = Siemens.AutomationInterface.Logic.Private.CSAdapterMediator.ApplicationRegister((int)(*(int*)p), (int)addrType);
		int result = ConvertResultCodeToOvxc(resultCode);
		return result;
	}

	internal unsafe static int AdapterApplicationUnregister(CCsAdapterMediator* p, UAC_TYPE addrType)
	{
		Siemens.AutomationInterface.Logic.Interfaces.ResultCode resultCode = (Siemens.AutomationInterface.Logic.Interfaces.ResultCode)0;
		resultCode = Siemens.AutomationInterface.Logic.Private.CSAdapterMediator.ApplicationUnregister((int)(*(int*)p), (int)addrType);
		int result = ConvertResultCodeToOvxc(resultCode);
		return result;
	}

	internal unsafe static int AdapterImportStart(CCsAdapterMediator* p, [MarshalAs(UnmanagedType.U2)] ushort contextID, short addrType, void* heap)
	{
		Siemens.AutomationInterface.Logic.Interfaces.ResultCode resultCode;
		Siemens.AutomationInterface.Logic.Private.AutomationWorkingContext automationWorkingContext = null;
		resultCode = (Siemens.AutomationInterface.Logic.Interfaces.ResultCode)0;
		automationWorkingContext = null;
		automationWorkingContext = new Siemens.AutomationInterface.Logic.Private.AutomationWorkingContext((int)contextID);
		resultCode = unchecked((Siemens.AutomationInterface.Logic.Interfaces.ResultCode)(-5));
		int result = ConvertResultCodeToOvxc(resultCode);
		return result;
	}

	/// <summary>
	/// currentSystemTransactionId must be non-null because it is dereferenced to build the
	/// AutomationEnvironment together with contextID.
	/// </summary>
	internal unsafe static int AdapterImportTermination(CCsAdapterMediator* p, long* currentSystemTransactionId, [MarshalAs(UnmanagedType.U2)] ushort contextID, short addrType)
	{
		Siemens.AutomationInterface.Logic.Private.AutomationEnvironment automationEnvironment = null;
		automationEnvironment = null;
		Siemens.AutomationInterface.Logic.Interfaces.ResultCode result = (Siemens.AutomationInterface.Logic.Interfaces.ResultCode)0;
		automationEnvironment = new Siemens.AutomationInterface.Logic.Private.AutomationEnvironment((int)contextID, *currentSystemTransactionId);
		result = Siemens.AutomationInterface.Logic.Private.CSAdapterMediator.ImportTermination((int)(*(int*)p), (int)addrType, (Siemens.AutomationInterface.Logic.Interfaces.IAutomationEnvironment)automationEnvironment);
		int result2 = ConvertResultCodeToOvxc(result);
		return result2;
	}

	/// <summary>
	/// Both native names are turned into managed strings with CreateString before the lookup. The
	/// context is built from contextID alone, and p is not read.
	/// </summary>
	internal unsafe static int AdapterGetDelegateAddressType(CCsAdapterMediator* p, [MarshalAs(UnmanagedType.U2)] ushort contextID, sbyte* typeName, sbyte* specializedTypeName, short* addressType)
	{
		Siemens.AutomationInterface.Logic.Private.AutomationWorkingContext automationWorkingContext;
		string text;
		string text2 = null;
		text = null;
		automationWorkingContext = null;
		text2 = null;
		text = null;
		automationWorkingContext = null;
		Siemens.AutomationInterface.Logic.Interfaces.ResultCode resultCode = (Siemens.AutomationInterface.Logic.Interfaces.ResultCode)0;
		automationWorkingContext = new Siemens.AutomationInterface.Logic.Private.AutomationWorkingContext((int)contextID);
		text2 = CreateString(typeName);
		text = CreateString(specializedTypeName);
		int num;
		int addressTypeValue = 0;
		// The int that comes back is narrowed to short and stored whatever resultCode says. For
		// example, 70000 would be stored as 4464 (70000 - 65536).
		resultCode = Siemens.AutomationInterface.Logic.Private.CSAdapterMediator.GetDelegateAddressType((Siemens.AutomationInterface.Logic.Interfaces.IAutomationWorkingContext)automationWorkingContext, text2, text, ref addressTypeValue);
		*addressType = (short)addressTypeValue;
		num = ConvertResultCodeToOvxc(resultCode);
		return num;
	}

	/// <summary>
	/// A null icon gives null. A valid icon with a non-null handle gives a CopyIcon duplicate. An
	/// icon that is not marked valid gives its raw handle uncopied, even when that handle is null.
	/// </summary>
	internal unsafe static HICON__* CsIconToCppIcon(Siemens.AutomationInterface.Logic.Interfaces.AIIcon icon)
	{
		HICON__* result;
		if ((object)icon == null)
		{
			result = null;
		}
		else
		{
			HICON__* ptr = (HICON__*)(void*)icon.IntPtr;
			if (icon.IconValid)
			{
				if (ptr == null)
				{
					result = null;
				}
				else
				{
					// The copy is a separate native handle, distinct from the one the managed icon
					// holds.
					result = CopyIcon(ptr);
				}
			}
			else
			{
				result = ptr;
			}
		}
		return result;
	}

	internal unsafe static VXCObjectRelation* ObjectRelationsGetAt(ListOfVXCObjectRelations* p, int pos)
	{
		VXCObjectRelation* result = aev(p, pos);
		return result;
	}

	internal unsafe static VXCAppId* RegisteredAppsGetAt(RegisteredApps* p, int pos)
	{
		VXCAppId* result = afc(p, pos);
		return result;
	}

	internal unsafe static void CStringDestruct(CString* p)
	{
		afi(p);
	}

	/// <summary>
	/// This and the ReleaseIfNull methods below all test the first 8 bytes of the struct and call
	/// their helper only when those bytes are zero. A nonzero first field leaves the struct as it
	/// is.
	/// </summary>
	internal unsafe static void PtrListReleaseIfNull(CPtrList* p)
	{
		if (*(long*)p == 0)
		{
			afn(p);
		}
	}

	internal unsafe static void StringPtrListReleaseIfNull(CStringPtrList* p)
	{
		if (*(long*)p == 0)
		{
			afo(p);
		}
	}

	internal unsafe static void ObjectRelationsReleaseIfNull(ListOfVXCObjectRelations* p)
	{
		if (*(long*)p == 0)
		{
			afp(p);
		}
	}

	internal unsafe static void PointerListReleaseIfNull(CPointerList* p)
	{
		if (*(long*)p == 0)
		{
			afq(p);
		}
	}

	internal unsafe static void RegisteredAppsListReleaseIfNull(RegisteredAppsList* p)
	{
		if (*(long*)p == 0)
		{
			afr(p);
		}
	}

	internal unsafe static void StringArrayReleaseIfNull(CStringArray* p)
	{
		if (*(long*)p == 0)
		{
			afs(p);
		}
	}

	internal unsafe static void RegisteredAppsReleaseIfNull(RegisteredApps* p)
	{
		if (*(long*)p == 0)
		{
			aft(p);
		}
	}

	internal unsafe static void StringMapReleaseIfNull(CMapStringToString* p)
	{
		if (*(long*)p == 0)
		{
			afu(p);
		}
	}

	internal unsafe static void ObjectRelationListReleaseIfNull(VXCObjectRelationList* p)
	{
		if (*(long*)p == 0)
		{
			afv(p);
		}
	}

	internal unsafe static void AppIdListReleaseIfNull(VXCAppIdList* p)
	{
		if (*(long*)p == 0)
		{
			afw(p);
		}
	}

	internal unsafe static void CStringReleaseIfNull(CString* p)
	{
		if (*(long*)p == 0)
		{
			afk(p);
		}
	}

	/// <summary>
	/// Self-assignment is skipped, so afx never receives the same object as both target and source.
	/// p is returned for chaining.
	/// </summary>
	internal unsafe static CString* CStringAssign(CString* p, CString* str)
	{
		if (p != str)
		{
			afx(p, str);
		}
		CString* result = p;
		return result;
	}

	/// <summary>
	/// The fixed 200 passed as the size means _Dst must have room for at least 200 bytes.
	/// </summary>
	internal unsafe static void CutPathname(_TCHAR* _Dst, sbyte* _TArg1)
	{
		v_dlCutPathname((sbyte*)_Dst, 200uL, _TArg1);
	}

	internal unsafe static int CsBrowserMediatorGetState(CCsBrowserMediator* p)
	{
		int result = yh((CBrowserInfo*)p);
		return result;
	}

	/// <summary>
	/// The body of the 88-byte object is always torn down by CsBrowserMediatorDestruct, and the
	/// memory is released only when bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* CsBrowserMediatorDeletingDestructor(CCsBrowserMediator* p, uint flags)
	{
		CsBrowserMediatorDestruct(p);
		if ((flags & 1) != 0)
		{
			delete(p, 88uL);
		}
		void* result = p;
		return result;
	}

	internal unsafe static IAtlStringMgr* GetStringManager()
	{
		IAtlStringMgr* result = AfxGetStringManager();
		return result;
	}

	/// <summary>
	/// The mediator is treated as a CBrowserInfo, so it is set up through xw, and
	/// CsBrowserMediatorDestruct tears it down through xy.
	/// </summary>
	internal unsafe static CCsBrowserMediator* CsBrowserMediatorConstruct(CCsBrowserMediator* p)
	{
		xw((CBrowserInfo*)p, true);
		return p;
	}

	internal unsafe static void CsBrowserMediatorDestruct(CCsBrowserMediator* p)
	{
		xy((CBrowserInfo*)p);
	}

	internal static int _AfxInitManaged()
	{
		int result = 0;
		return result;
	}

	internal unsafe static CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesConstruct(CAtlReleaseManagedClassFactories* p)
	{
		return p;
	}

	/// <summary>
	/// Constructing this object calls RawDllMain with reason 1, and PostRawDllMainDestruct makes
	/// the matching call with reason 0. Both calls pass null for the instance handle and the
	/// reserved pointer.
	/// </summary>
	internal unsafe static PostRawDllMain* PostRawDllMainConstruct(PostRawDllMain* p)
	{
		RawDllMain(null, 1u, null);
		return p;
	}

	internal unsafe static void PostRawDllMainDestruct()
	{
		RawDllMain(null, 0u, null);
	}

	/// <summary>
	/// This wraps both the exception that stopped the load and the one raised while cleaning up, so
	/// neither is lost. Cleanup uses it.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// For example, a reason of 0 or 1 gives false, and any larger value gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		int num ;
		if (__scrt_native_dllmain_reason <= 1)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return num != 0;
	}

	[SecuritySafeCritical]
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// Initialization is needed in two cases: aip() holds while vy is false, or aiq() holds while
	/// we is false and native startup is still not_initialized.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		int num;
		if ((aip() && !vy) || (aiq() && !we && __scrt_current_native_startup_state == __scrt_native_startup_state.not_initialized))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		return num != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldUninitialize()
	{
		return vw;
	}

	/// <summary>
	/// The Reset methods each return one static to its zero or NotStarted value and leave the
	/// others alone.
	/// </summary>
	internal static void ResetInitialized()
	{
		initialized = 0;
	}

	internal static void ResetUninitialized()
	{
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetInitializedPerProcess()
	{
		initializedPerProcess = Progress.NotStarted;
	}

	internal static void ResetInitializedVtables()
	{
		initializedVtables = Progress.NotStarted;
	}

	internal static void ResetInitializedPerAppDomain()
	{
		initializedPerAppDomain = Progress.NotStarted;
	}

	internal static void ResetInitializedNative()
	{
		initializedNative = Progress.NotStarted;
	}

	/// <summary>
	/// The message is stored before ait runs, so if ait fails, LanguageSupportInitialize reports
	/// this text.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* p)
	{
		GcRootSetString((GcRoot*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ait();
	}

	/// <summary>
	/// The message is replaced first, so a failure during handler registration is reported with
	/// text naming this step. DomainUnload is the handler being registered.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(LanguageSupport* p)
	{
		GcRootSetString((GcRoot*)p, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	[SecurityCritical]
	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// _exit_callback runs first and vy is cleared next. When wb is set, _cexit runs before the
	/// native startup state goes back to not_initialized and wb is cleared. we is cleared last, and
	/// 0 is always returned.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int UninitializeDefaultDomainCallback(void* cookie)
	{
		_exit_callback();
		vy = false;
		if (wb)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.not_initialized;
			wb = false;
		}
		we = false;
		return 0;
	}

	/// <summary>
	/// The first event after initialization takes over uninitialized. It decrements vz, runs the
	/// app-domain exit callback, and calls ajk only when vz reaches zero. Later events see
	/// uninitialized already at 1 and do nothing.
	/// </summary>
	[SecurityCritical]
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void DomainUnload(object sender, EventArgs e)
	{
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			// The decrement result is captured before UninitializeAppDomain runs, so the ajk
			// decision does not depend on anything that callback does. For example, vz at 1
			// becomes 0, and ajk runs.
			bool flag = Interlocked.Decrement(ref vz) == 0;
			UninitializeAppDomain();
			if (flag)
			{
				ajk();
			}
		}
	}

	/// <summary>
	/// This is called only after LanguageSupportInitialize has incremented vz. It undoes that
	/// increment, and any exception thrown during this cleanup is wrapped together with
	/// innerException.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void Cleanup(LanguageSupport* p, Exception innerException)
	{
		try
		{
			bool num = Interlocked.Decrement(ref vz) == 0;
			UninitializeAppDomain();
			if (num)
			{
				ajk();
			}
		}
		catch (Exception value)
		{
			ThrowNestedModuleLoadException(innerException, value);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* LanguageSupportConstruct(LanguageSupport* p)
	{
		GcRootConstruct((GcRoot*)p);
		return p;
	}

	[SecurityCritical]
	internal unsafe static void LanguageSupportDestruct(LanguageSupport* p)
	{
		GcRootDestruct((GcRoot*)p);
	}

	/// <summary>
	/// The flag records whether vz was incremented, so that Cleanup decrements it only in that
	/// case. Whatever the failure, the caller gets a ModuleLoadException whose text is the message
	/// last stored in the GcRoot.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void LanguageSupportInitialize(LanguageSupport* p)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			GcRootSetString((GcRoot*)p, "The C++ module failed to load.\n");
			// The increment and the flag are set inside a finally block of a constrained region,
			// so a thread abort cannot land between them and leave vz raised with the flag still
			// false.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref vz);
				flag = true;
			}
			// Later steps may replace the stored message, so a failure in ajh is reported with
			// their text, not with the generic one above.
			ajh(p);
		}
		catch (Exception value)
		{
			if (flag)
			{
				Cleanup(p, value);
			}
			// This reads the root again, so it picks up whatever message was stored most recently.
			ThrowModuleLoadException(GcRootGetString((GcRoot*)p), value);
		}
		catch
		{
			if (flag)
			{
				Cleanup(p, null);
			}
			ThrowModuleLoadException(GcRootGetString((GcRoot*)p), null);
		}
	}

	/// <summary>
	/// The first 8 bytes of p hold a GCHandle pointer, and its target is read back as a string.
	/// GcRootConstruct must have run, and GcRootDestruct must not have.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GcRootGetString(GcRoot* p)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)p);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Only the target of the existing handle changes. No new handle is allocated, so repeated
	/// calls do not leak handles.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static GcRoot* GcRootSetString(GcRoot* p, string t)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)p);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return p;
	}

	/// <summary>
	/// The handle is freed and the stored value set to 0, so later Get or Set calls would be
	/// working from a zero handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void GcRootDestruct(GcRoot* p)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)p);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)p = 0L;
	}

	/// <summary>
	/// The handle starts with a null target, so GcRootGetString returns null until GcRootSetString
	/// stores a message.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static GcRoot* GcRootConstruct(GcRoot* p)
	{
		System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(null);
		*(long*)p = (long)intPtr;
		return p;
	}

	/// <summary>
	/// The GCHandle is returned boxed, or null when no handle is stored.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockHandle()
	{
		if (lockHandle != null)
		{
			System.IntPtr ptr = new System.IntPtr(lockHandle);
			return GCHandle.FromIntPtr(ptr);
		}
		return null;
	}

	/// <summary>
	/// lockHandle is cleared before ajw stores the new object.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		lockHandle = null;
		ajw(value);
	}

	/// <summary>
	/// The lock counts as initialized exactly when ajx returns a non-null object.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized()
	{
		int num;
		if (ajx() == null)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return num != 0;
	}

	/// <summary>
	/// A new lock object is created, and the count reset, only when none exists. Every call then
	/// adds one reference. For example, two calls on a fresh module leave lockRefCount at 2.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockRef()
	{
		if (!IsLockInitialized())
		{
			SetLockObject(new object());
			lockRefCount = 0;
		}
		lockRefCount++;
	}

	/// <summary>
	/// ajy runs only when the count reaches exactly zero. For example, counts 2 then 1 do nothing,
	/// and the next call triggers it.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void RemoveLockRef()
	{
		lockRefCount--;
		if (lockRefCount == 0)
		{
			ajy();
		}
	}

	/// <summary>
	/// Monitor.Enter uses the object from ajx. The Try variants check IsLockInitialized first, so a
	/// missing lock gives false instead of a Monitor call on null.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(ajx());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(ajx());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// This adds a reference and reports whether a lock object now exists. Each successful call
	/// needs a matching ReleaseLock.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		AddLockRef();
		return IsLockInitialized();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLock()
	{
		RemoveLockRef();
	}

	/// <summary>
	/// This returns 1 only when the lock is available. It then allocates 256 bytes of unmanaged
	/// memory, stores the encoded address in both wq and wu, and sets wr to 32. Otherwise it
	/// returns 0 and allocates nothing.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (InitializeLock() == flag)
		{
			System.IntPtr hGlobal = Marshal.AllocHGlobal(256);
			// The address is stored in its EncodePointer form, so readers must call DecodePointer
			// before walking the block.
			wq = (delegate*<void>*)EncodePointer(hGlobal.ToPointer());
			wu = wq;
			wr = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// This follows the same steps as _initatexit_m for the app-domain fields, but it returns 1
	/// even when the lock is not available and nothing was allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (InitializeLock() == flag)
		{
			System.IntPtr hGlobal = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(hGlobal.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// The module is taken from ThisModule, so handles resolve in the assembly that contains this
	/// code.
	/// </summary>
	[DebuggerStepThrough]
	internal static System.ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The pointer value is narrowed to an int and treated as a method token in this module. The
	/// resolved method handle supplies its native entry point, which is returned as a function
	/// pointer.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
	{
		return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer().ToPointer();
	}
}
