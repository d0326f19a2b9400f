/*
 * Declares the static state and the extern entry points through which managed code calls native
 * functions. These include Windows pointer encoding and Sleep, C runtime allocation, memory, exit
 * and exception helpers, and many native routines that work on configuration, design, logging,
 * container and genetic-algorithm structs passed by raw pointer. Every method has no managed body:
 * DllImport members name a library and entry point, while the rest are flagged as unmanaged with
 * no library at all. The static fields carry FixedAddressValueType so native code can keep
 * pointers to them. Warning 626 is turned off because so many extern members here lack a
 * DllImport.
 */
#pragma warning disable 626

using System;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps this static at one address for its whole lifetime, even though
	/// value-type statics can otherwise live in movable storage. This lets a native pointer taken
	/// to cht stay valid across garbage collections.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int cht;

	/// <summary>
	/// First of four fixed-address b.Progress.State statics (chw, cib, cig, cij). Each is a
	/// separate value-type slot, so writing through a pointer to one leaves the other three
	/// unchanged.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress.State chw;

	/// <summary>
	/// A C# bool field takes one byte, so native code that reads or writes chy through its address
	/// must use a single byte, not a four-byte BOOL.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool chy;

	/// <summary>
	/// Second fixed-address b.Progress.State slot; independent storage from chw.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress.State cib;

	/// <summary>
	/// Fixed-address 32-bit signed int; native code writing past int.MaxValue through its address
	/// wraps, for example 2147483647 plus 1 becomes -2147483648.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int cid;

	/// <summary>
	/// Third fixed-address b.Progress.State slot, with storage separate from chw and cib.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress.State cig;

	/// <summary>
	/// Fourth fixed-address b.Progress.State slot.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress.State cij;

	/// <summary>
	/// Held by value, so the whole std._Fac_tidy_reg_t struct sits at the fixed address rather than
	/// behind a managed reference.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static std._Fac_tidy_reg_t cjc;

	/// <summary>
	/// Unsigned count kept next to the two function-pointer fields that follow. As a uint it cannot
	/// go negative, and decrementing 0 wraps to 4294967295.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Pointer to slots that each hold a delegate*&lt;void&gt;. Without the unmanaged keyword this
	/// is a managed-convention function pointer, so every slot reached through it must hold a
	/// parameterless, void-returning method.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Second pointer of the same delegate*&lt;void&gt;* type. Alongside the field above it gives a
	/// start and an end address, and the element count between them is their byte difference
	/// divided by the pointer size.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Untyped native pointer at a fixed address; it must be cast to a concrete pointer type before
	/// it can be dereferenced in C#.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe void* cji;

	/// <summary>
	/// Another fixed-address 32-bit int, kept separate from cht and cid.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int cjj;

	/// <summary>
	/// Kernel32 call that reverses EncodePointer within the same process. Decoding a value that was
	/// never encoded yields an unrelated address, so each slot must be encoded before it is
	/// decoded. SecurityCritical and the ReliabilityContract (WillNotCorruptState, Cer.Success)
	/// allow calls inside constrained execution regions, and SuppressUnmanagedCodeSecurity skips
	/// the per-call stack walk for unmanaged-code permission.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[System.Security.SecurityCritical()]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* DecodePointer(void* Ptr);

	/// <summary>
	/// Runtime export that returns the encoded form of a null pointer. An encoded null is generally
	/// not zero, so a slot holding encoded pointers has to be compared with this result rather than
	/// with null. Cdecl has the caller pop arguments, and there are none here.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("MSVCR100D.dll", EntryPoint = "_encoded_null", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Security.SecurityCritical()]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// Kernel32 call that mixes a pointer with a per-process value so the stored form differs from
	/// the raw address. DecodePointer on the result returns the input: encoding p and then decoding
	/// gives p again. No CallingConvention is set, so the DllImport default, Winapi, applies.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[System.Security.SecurityCritical()]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* EncodePointer(void* Ptr);

	/// <summary>
	/// First of many methods with no DllImport. MethodImplOptions.Unmanaged marks the body as
	/// native, so no library or entry point name is looked up, and PreserveSig keeps the declared
	/// signature without HRESULT-to-exception rewriting. The pointer is passed raw, so the struct
	/// it points to must not move during the call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std._Iterator_base12* cyw(std._Iterator_base12* p0);

	/// <summary>
	/// Takes and returns a std.tr1._Ignore pointer; the result may be a different address from p0,
	/// so callers should use what comes back.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.tr1._Ignore* dbs(std.tr1._Ignore* p0);

	/// <summary>
	/// Void-returning unmanaged call on a std.df pointer; it reports nothing back, so any effect is
	/// seen only through the struct or native state.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dbt(std.df* p0);

	/// <summary>
	/// Bound by symbol in mems.dll with ThisCall, so p0 travels as the object pointer in ECX on x86
	/// and the callee cleans the stack. SetLastError=true makes the marshaler capture the thread's
	/// last Win32 error right after return, for Marshal.GetLastWin32Error to read.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??0Init@ios_base@std@@QAE@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dbu(std.du* p0);

	/// <summary>
	/// Void unmanaged call on a std.eh pointer; like the neighbouring single-pointer calls it
	/// returns nothing, so success cannot be checked from the result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dbv(std.eh* p0);

	/// <summary>
	/// Void unmanaged call on a std.ei pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dbw(std.ei* p0);

	/// <summary>
	/// Void unmanaged call on a std.el pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dbx(std.el* p0);

	/// <summary>
	/// Void unmanaged call on an eddy.logging.cz pointer; p0 must point at native-layout memory of
	/// that struct.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dby(eddy.logging.cz* p0);

	/// <summary>
	/// First of three void calls on boost.unordered.detail structs (fk, fl, fm), each taking only
	/// the struct pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dbz(boost.unordered.detail.fk* p0);

	/// <summary>
	/// Same shape as dbz but for boost.unordered.detail.fl; the distinct parameter type stops a
	/// pointer of the wrong struct type from compiling.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dca(boost.unordered.detail.fl* p0);

	/// <summary>
	/// Void call on a boost.unordered.detail.fm pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcb(boost.unordered.detail.fm* p0);

	/// <summary>
	/// First of three void calls on boost.unordered.detail gt, gu and gv pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcc(boost.unordered.detail.gt* p0);

	/// <summary>
	/// Void call on a boost.unordered.detail.gu pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcd(boost.unordered.detail.gu* p0);

	/// <summary>
	/// Void call on a boost.unordered.detail.gv pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dce(boost.unordered.detail.gv* p0);

	/// <summary>
	/// Two std.hy pointers in, one std.hy pointer out. This two-argument, same-type shape recurs
	/// through the file; the returned pointer is the one to use afterwards.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.hy* dcf(std.hy* p0, std.hy* p1);

	/// <summary>
	/// Same two-in, one-out shape for std.hz.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.hz* dcg(std.hz* p0, std.hz* p1);

	/// <summary>
	/// Same two-in, one-out shape for std.ia.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ia* dch(std.ia* p0, std.ia* p1);

	/// <summary>
	/// Releases a block through the debug C runtime. Only memory from an allocator of that same
	/// runtime belongs here, because handing it a block from another heap corrupts that heap. Cdecl
	/// means the caller pops the argument after return.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcr100d.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);

	/// <summary>
	/// Uses the same library and entry point string as delete above, so both names reach one native
	/// function; either can be called with the same effect.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcr100d.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dci(void* p0);

	/// <summary>
	/// ThisCall binding in mems.dll that takes two std.exception pointers. p0 is the object pointer
	/// in ECX, p1 is pushed on the stack, and a std.exception pointer comes back.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??0exception@std@@QAE@ABV01@@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.exception* dcj(std.exception* p0, std.exception* p1);

	/// <summary>
	/// ThisCall binding in mems.dll taking one std.exception pointer as the object; it returns
	/// nothing, and the struct at p0 should not be used afterwards unless the native side leaves it
	/// valid.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??1TargetData@eddy@@QAE@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dck(std.exception* p0);

	/// <summary>
	/// ThisCall binding whose library and entry point string match dnm below. The same native
	/// function is therefore reachable with either a std._Container_base12 or a std.di pointer.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??1_Container_base12@std@@QAE@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcl(std._Container_base12* p0);

	/// <summary>
	/// Void unmanaged call on a std.ci pointer; std.ci is also the string-like parameter type used
	/// by many configuration calls below.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcm(std.ci* p0);

	/// <summary>
	/// Two-in, one-out call for std.na pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.na* dcn(std.na* p0, std.na* p1);

	/// <summary>
	/// Two-in, one-out call for std.ng pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ng* dco(std.ng* p0, std.ng* p1);

	/// <summary>
	/// Two-in, one-out call for std.nm pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.nm* dcp(std.nm* p0, std.nm* p1);

	/// <summary>
	/// Two-in, one-out call for std.ns pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ns* dcq(std.ns* p0, std.ns* p1);

	/// <summary>
	/// Two-in, one-out call for std.ny pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ny* dcr(std.ny* p0, std.ny* p1);

	/// <summary>
	/// Two-in, one-out call for std.oe pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.oe* dcs(std.oe* p0, std.oe* p1);

	/// <summary>
	/// Two-in, one-out call for std.ok pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ok* dct(std.ok* p0, std.ok* p1);

	/// <summary>
	/// Two-in, one-out call for std.os pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.os* dcu(std.os* p0, std.os* p1);

	/// <summary>
	/// Two-in, one-out call for std.oy pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.oy* dcv(std.oy* p0, std.oy* p1);

	/// <summary>
	/// Two-in, one-out call for std.pe pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.pe* dcw(std.pe* p0, std.pe* p1);

	/// <summary>
	/// Void call on a std.sd pointer. std.sd is reached again below by dfr, dfs, dfv and dfw, and
	/// by the ProblemConfig calls that take an extra std.sd argument.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcx(std.sd* p0);

	/// <summary>
	/// Void call on a std.se pointer; std.se pairs with the dga to dge group below.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcy(std.se* p0);

	/// <summary>
	/// Void call on a std.sf pointer; std.sf pairs with the dgq to dgv group below.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dcz(std.sf* p0);

	/// <summary>
	/// Void call on a std.sg pointer; std.sg pairs with the dgi to dgm and dgz group below.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dda(std.sg* p0);

	/// <summary>
	/// Two-in, one-out call for std.sl pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sl* ddb(std.sl* p0, std.sl* p1);

	/// <summary>
	/// Two-in, one-out call for std.so pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.so* ddc(std.so* p0, std.so* p1);

	/// <summary>
	/// Two-in, one-out call for std.sr pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sr* ddd(std.sr* p0, std.sr* p1);

	/// <summary>
	/// Two-in, one-out call for std.su pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.su* dde(std.su* p0, std.su* p1);

	/// <summary>
	/// Allocation entry imported from MSVCIRTD.dll with Cdecl. The byte count is a uint, so no
	/// request above 4294967295 bytes can be expressed, and the result is a raw void pointer that
	/// must be cast before use.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("MSVCIRTD.dll", EntryPoint = "??2@YAPAXI@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint p0);

	/// <summary>
	/// Takes an EDDY_DebugScope pointer and an sbyte pointer and returns an EDDY_DebugScope
	/// pointer. The sbyte* is passed as a bare address with no string marshaling, so the caller
	/// supplies the bytes and any terminator.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe eddy.utilities.EDDY_DebugScope* ddf(eddy.utilities.EDDY_DebugScope* p0, sbyte* p1);

	/// <summary>
	/// Void call on an EDDY_DebugScope pointer, the one-argument counterpart to ddf above.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ddg(eddy.utilities.EDDY_DebugScope* p0);

	/// <summary>
	/// First of a run of AlgorithmConfig calls returning bool. Because the return is marshaled as
	/// U1, only one byte of the native result is read and any nonzero byte becomes true, rather
	/// than the four-byte Win32 BOOL that is the default for bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddh(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Here p1 is also marshaled as U1, so true goes to native code as 1 and false as 0, one byte
	/// wide.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddi(JEGA.FrontEnd.AlgorithmConfig* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

	/// <summary>
	/// Passes an AlgorithmConfig.AlgType enum by value; its underlying integer goes to native code
	/// unchanged, so a value cast from an out-of-range integer is not rejected here.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddj(JEGA.FrontEnd.AlgorithmConfig* p0, JEGA.FrontEnd.AlgorithmConfig.AlgType p1);

	/// <summary>
	/// Takes a byte pointer rather than std.ci, so any text or flags it carries are raw bytes the
	/// caller must lay out and keep alive for the call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddk(JEGA.FrontEnd.AlgorithmConfig* p0, byte* p1);

	/// <summary>
	/// AlgorithmConfig plus std.ci, returning a one-byte bool; same signature as ddh and the calls
	/// through ddu, so the compiler cannot catch a mix-up between them.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddl(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci signature; calling the wrong name in this run still
	/// type-checks, so the name alone selects the native routine.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddm(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddn(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddo(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddp(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddq(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddr(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dds(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Same AlgorithmConfig plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddt(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Last of the AlgorithmConfig plus std.ci calls with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool ddu(JEGA.FrontEnd.AlgorithmConfig* p0, std.ci* p1);

	/// <summary>
	/// Takes an AlgorithmConfig pointer with an EvaluatorCreator and a ParameterDatabase pointer
	/// and returns an AlgorithmConfig pointer. The three-argument form ties the config to both
	/// other objects, so neither should be freed while the result is in use unless the native side
	/// copies them.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.FrontEnd.AlgorithmConfig* ddv(JEGA.FrontEnd.AlgorithmConfig* p0, JEGA.FrontEnd.EvaluatorCreator* p1, JEGA.Utilities.ParameterDatabase* p2);

	/// <summary>
	/// Cdecl export from mems.dll with no arguments, returning a double. With no inputs, its result
	/// can depend only on native state or a constant.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "?getMaximumAllowableToleratedError@problem@jega@eddy@@SANXZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern double ddw();

	/// <summary>
	/// Two-in, one-out call for std.wt pointers; ddy below is the single-pointer void call on the
	/// same type.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.wt* ddx(std.wt* p0, std.wt* p1);

	/// <summary>
	/// Void call on a std.wt pointer, the one-argument partner of ddx.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ddy(std.wt* p0);

	/// <summary>
	/// Two-in, one-out call for std.wu pointers; dew below takes a single std.wu.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.wu* ddz(std.wu* p0, std.wu* p1);

	/// <summary>
	/// Two-in, one-out call for std.wv pointers; dev below takes a single std.wv.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.wv* dea(std.wv* p0, std.wv* p1);

	/// <summary>
	/// Void call on a std.wx pointer; der below is the two-argument std.wx call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void deb(std.wx* p0);

	/// <summary>
	/// Two-in, one-out call for std.wz pointers; ded right below takes a single std.wz.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.wz* dec(std.wz* p0, std.wz* p1);

	/// <summary>
	/// Void call on a std.wz pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ded(std.wz* p0);

	/// <summary>
	/// Two-in, one-out call for std.xa pointers; dfb below takes a single std.xa.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xa* dee(std.xa* p0, std.xa* p1);

	/// <summary>
	/// Two-in, one-out call for std.xb pointers; dfa below takes a single std.xb.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xb* def(std.xb* p0, std.xb* p1);

	/// <summary>
	/// Void call on a std.xd pointer; dex and diq below also take std.xd.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void deg(std.xd* p0);

	/// <summary>
	/// Two-in, one-out call for std.xf pointers, with dei right below as the void single-pointer
	/// partner.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xf* deh(std.xf* p0, std.xf* p1);

	/// <summary>
	/// Void call on a std.xf pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dei(std.xf* p0);

	/// <summary>
	/// Two-in, one-out call for std.xg pointers; dfg below takes a single std.xg.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xg* dej(std.xg* p0, std.xg* p1);

	/// <summary>
	/// Two-in, one-out call for std.xh pointers; dff below takes a single std.xh.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xh* dek(std.xh* p0, std.xh* p1);

	/// <summary>
	/// Void call on a std.xj pointer; dfc below is the two-argument std.xj call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dem(std.xj* p0);

	/// <summary>
	/// Parameterless unmanaged call returning a double, in the same shape as ddw but with no
	/// library binding.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern double den();

	/// <summary>
	/// Two-in, one-out call for JEGA.Utilities.Design.AttributePred pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.Design.AttributePred* deo(JEGA.Utilities.Design.AttributePred* p0, JEGA.Utilities.Design.AttributePred* p1);

	/// <summary>
	/// Two-in, one-out call for std.xu pointers; dfj below takes a single std.xu.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xu* dep(std.xu* p0, std.xu* p1);

	/// <summary>
	/// Two-in, one-out call for std.ya pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ya* deq(std.ya* p0, std.ya* p1);

	/// <summary>
	/// Two-in, one-out call for std.wx pointers, partner of deb.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.wx* der(std.wx* p0, std.wx* p1);

	/// <summary>
	/// Two-in, one-out call for std.ww pointers, with deu right below as the void single-pointer
	/// call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ww* det(std.ww* p0, std.ww* p1);

	/// <summary>
	/// Void call on a std.ww pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void deu(std.ww* p0);

	/// <summary>
	/// Void call on a std.wv pointer, partner of dea.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dev(std.wv* p0);

	/// <summary>
	/// Void call on a std.wu pointer, partner of ddz.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dew(std.wu* p0);

	/// <summary>
	/// Two-in, one-out call for std.xd pointers, partner of deg.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xd* dex(std.xd* p0, std.xd* p1);

	/// <summary>
	/// Two-in, one-out call for std.xc pointers; dez below and dir through diu also take std.xc.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xc* dey(std.xc* p0, std.xc* p1);

	/// <summary>
	/// Void call on a std.xc pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dez(std.xc* p0);

	/// <summary>
	/// Void call on a std.xb pointer, partner of def.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dfa(std.xb* p0);

	/// <summary>
	/// Void call on a std.xa pointer, partner of dee.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dfb(std.xa* p0);

	/// <summary>
	/// Two-in, one-out call for std.xj pointers, partner of dem.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xj* dfc(std.xj* p0, std.xj* p1);

	/// <summary>
	/// Two-in, one-out call for std.xi pointers, with dfe right below as its void partner.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xi* dfd(std.xi* p0, std.xi* p1);

	/// <summary>
	/// Void call on a std.xi pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dfe(std.xi* p0);

	/// <summary>
	/// Void call on a std.xh pointer, partner of dek.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dff(std.xh* p0);

	/// <summary>
	/// Void call on a std.xg pointer, partner of dej.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dfg(std.xg* p0);

	/// <summary>
	/// Two-in, one-out call for std.xv pointers, with dfi right below as its void partner.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xv* dfh(std.xv* p0, std.xv* p1);

	/// <summary>
	/// Void call on a std.xv pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dfi(std.xv* p0);

	/// <summary>
	/// Void call on a std.xu pointer, partner of dep.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dfj(std.xu* p0);

	/// <summary>
	/// Two-in, one-out call for std.xw pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xw* dfk(std.xw* p0, std.xw* p1);

	/// <summary>
	/// Two-in, one-out call for std.zb pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.zb* dfl(std.zb* p0, std.zb* p1);

	/// <summary>
	/// Two-in, one-out call for std.zf pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.zf* dfm(std.zf* p0, std.zf* p1);

	/// <summary>
	/// Two-in, one-out call for std.zj pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.zj* dfn(std.zj* p0, std.zj* p1);

	/// <summary>
	/// Takes a std.dw pointer and an sbyte pointer and returns a std.dw pointer. The sbyte* is a
	/// bare address, so the bytes it points to must stay valid for the whole call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.dw* dfo(std.dw* p0, sbyte* p1);

	/// <summary>
	/// C runtime helper from msvcrt.dll with no arguments, returning an int byte count.
	/// SetLastError=true saves the thread's last Win32 error after the call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxQueryExceptionSize", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	/// <summary>
	/// C runtime helper taking one untyped pointer and returning an int; a nonzero result is the
	/// C-style true.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxDetectRethrow", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	/// <summary>
	/// C runtime helper taking an untyped pointer and an int, with no result, so any failure is not
	/// reported back through this call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	/// <summary>
	/// C runtime helper with three untyped pointers and an int, returning an int; the pointers are
	/// passed as-is with no marshaling, so all must address live native data.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxExceptionFilter", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// C runtime helper taking two untyped pointers and returning an int; its pointer arguments are
	/// laid out the same way as those of the unregister call above.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	/// <summary>
	/// First dfp overload: std.ci pointer plus sbyte pointer, returning a std.ci pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ci* dfp(std.ci* p0, sbyte* p1);

	/// <summary>
	/// Second dfp overload: a std.ci pointer replaces the sbyte pointer, so C# picks between the
	/// two by the static type of the second argument; a null literal there is ambiguous and needs a
	/// cast.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ci* dfp(std.ci* p0, std.ci* p1);

	/// <summary>
	/// Reads from a std.ci and returns an sbyte pointer into native memory. The managed side gets
	/// no copy, so the pointer is only good while the std.ci it came from is unchanged and alive.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* dfq(std.ci* p0);

	/// <summary>
	/// One-argument dfr overload on a std.sd pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sd* dfr(std.sd* p0);

	/// <summary>
	/// Two-argument dfr overload on two std.sd pointers; overload resolution picks it by argument
	/// count.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sd* dfr(std.sd* p0, std.sd* p1);

	/// <summary>
	/// Two std.sd pointers in, one out, with the same shape as the two-argument dfr but under
	/// another name, so the two are not interchangeable by type.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sd* dfs(std.sd* p0, std.sd* p1);

	/// <summary>
	/// Takes a std.sd and a std.sx pointer and returns a std.sx pointer; std.sx values are then
	/// read with dfx, advanced with dfy and compared with dfz.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sx* dft(std.sd* p0, std.sx* p1);

	/// <summary>
	/// Same std.sd and std.sx shape as dft under a different name; which native routine runs
	/// depends only on the name chosen.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sx* dfu(std.sd* p0, std.sx* p1);

	/// <summary>
	/// Returns a uint from a std.sd; being unsigned, it cannot signal an error as -1.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dfv(std.sd* p0);

	/// <summary>
	/// Passes a std.sd pointer and a double pointer; p1 is the address of a double, so the caller
	/// must keep that double in memory that does not move during the call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dfw(std.sd* p0, double* p1);

	/// <summary>
	/// Returns a double pointer from a std.sx; reading it dereferences native memory, which is
	/// valid only while the std.sx points at a live element.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double* dfx(std.sx* p0);

	/// <summary>
	/// One std.sx pointer in, one out; used between dft or dfu and the dfz comparison when stepping
	/// a std.sx.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sx* dfy(std.sx* p0);

	/// <summary>
	/// Compares two std.sx pointers and returns a U1 bool, so a nonzero native byte reads as true.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dfz(std.sx* p0, std.sx* p1);

	/// <summary>
	/// One-argument dga overload on a std.se pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.se* dga(std.se* p0);

	/// <summary>
	/// Two-argument dga overload on two std.se pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.se* dga(std.se* p0, std.se* p1);

	/// <summary>
	/// Takes a std.se and a std.sy pointer and returns a std.sy pointer, the std.se counterpart of
	/// dft for std.sd.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sy* dgb(std.se* p0, std.sy* p1);

	/// <summary>
	/// Same std.se and std.sy shape as dgb under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sy* dgc(std.se* p0, std.sy* p1);

	/// <summary>
	/// Returns a uint from a std.se, the std.se counterpart of dfv.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dgd(std.se* p0);

	/// <summary>
	/// Passes a std.se pointer and an int pointer; the int must sit at a stable address for the
	/// call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dge(std.se* p0, int* p1);

	/// <summary>
	/// Returns an int pointer from a std.sy; the address points into native memory, not a managed
	/// copy.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int* dgf(std.sy* p0);

	/// <summary>
	/// One std.sy pointer in, one out, the std.sy counterpart of dfy.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sy* dgg(std.sy* p0);

	/// <summary>
	/// Compares two std.sy pointers, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dgh(std.sy* p0, std.sy* p1);

	/// <summary>
	/// One-argument dgi overload on a std.sg pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sg* dgi(std.sg* p0);

	/// <summary>
	/// Two-argument dgi overload on two std.sg pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sg* dgi(std.sg* p0, std.sg* p1);

	/// <summary>
	/// Takes a std.sg and a std.ta pointer and returns a std.ta pointer; dgn, dgo and dgp then
	/// read, step and compare std.ta values.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ta* dgj(std.sg* p0, std.ta* p1);

	/// <summary>
	/// Same std.sg and std.ta shape as dgj under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ta* dgk(std.sg* p0, std.ta* p1);

	/// <summary>
	/// Returns a uint from a std.sg.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dgl(std.sg* p0);

	/// <summary>
	/// Passes a std.sg and a std.ci pointer with no result, so nothing signals whether the call
	/// changed anything.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dgm(std.sg* p0, std.ci* p1);

	/// <summary>
	/// Returns a std.ci pointer from a std.ta; it addresses native memory owned on the native side.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ci* dgn(std.ta* p0);

	/// <summary>
	/// One std.ta pointer in, one out, used when stepping a std.ta.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ta* dgo(std.ta* p0);

	/// <summary>
	/// Compares two std.ta pointers, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dgp(std.ta* p0, std.ta* p1);

	/// <summary>
	/// One-argument dgq overload on a std.sf pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sf* dgq(std.sf* p0);

	/// <summary>
	/// Two-argument dgq overload on two std.sf pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sf* dgq(std.sf* p0, std.sf* p1);

	/// <summary>
	/// Takes a std.sf and a std.sz pointer and returns a std.sz pointer; dgw, dgx and dgy then
	/// read, step and compare std.sz values.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sz* dgr(std.sf* p0, std.sz* p1);

	/// <summary>
	/// Same std.sf and std.sz shape as dgr under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sz* dgs(std.sf* p0, std.sz* p1);

	/// <summary>
	/// Passes a std.sf pointer and a uint. A negative int cast to p1 arrives as a large value, for
	/// example -1 becomes 4294967295.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dgt(std.sf* p0, uint p1);

	/// <summary>
	/// Returns a uint from a std.sf.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dgu(std.sf* p0);

	/// <summary>
	/// Takes a std.sf and a uint and returns a std.sd pointer; p1 has the same unsigned wraparound
	/// as in dgt.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sd* dgv(std.sf* p0, uint p1);

	/// <summary>
	/// Returns a std.sd pointer from a std.sz, which links the std.sf and std.sd groups.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sd* dgw(std.sz* p0);

	/// <summary>
	/// One std.sz pointer in, one out, used when stepping a std.sz.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.sz* dgx(std.sz* p0);

	/// <summary>
	/// Compares two std.sz pointers, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dgy(std.sz* p0, std.sz* p1);

	/// <summary>
	/// Same std.sg plus std.ci signature as dgm under another name; the type checker cannot tell
	/// the two apart.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dtd(std.sg* p0, std.ci* p1);

	/// <summary>
	/// Passes a std.sg pointer and a uint; an int cast to uint wraps if negative.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dgz(std.sg* p0, uint p1);

	/// <summary>
	/// First of a run of BasicParameterDatabaseImpl plus std.ci calls, each returning a U1 bool
	/// that reads any nonzero native byte as true.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dha(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhb(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhc(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhd(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhe(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhf(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhg(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhh(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Same BasicParameterDatabaseImpl plus std.ci shape with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhi(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// Last of the BasicParameterDatabaseImpl plus std.ci calls with a U1 bool result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhj(JEGA.Utilities.BasicParameterDatabaseImpl* p0, std.ci* p1);

	/// <summary>
	/// One BasicParameterDatabaseImpl pointer in, one out.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.BasicParameterDatabaseImpl* dhk(JEGA.Utilities.BasicParameterDatabaseImpl* p0);

	/// <summary>
	/// First of three calls taking a Design pointer, a uint and a double. The uint is unsigned, so
	/// -1 cast to it becomes 4294967295, and the double goes by value.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dhl(JEGA.Utilities.Design* p0, uint p1, double p2);

	/// <summary>
	/// Same Design, uint and double signature as dhl under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dhm(JEGA.Utilities.Design* p0, uint p1, double p2);

	/// <summary>
	/// Same Design, uint and double signature as dhl and dhm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dhn(JEGA.Utilities.Design* p0, uint p1, double p2);

	/// <summary>
	/// Passes a Design pointer and an untyped pointer; p1 carries no type, so the caller must match
	/// whatever layout the native side reads there.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dho(JEGA.Utilities.Design* p0, void* p1);

	/// <summary>
	/// Returns a uint from a Design.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dhp(JEGA.Utilities.Design* p0);

	/// <summary>
	/// Takes a Design and a uint and returns a double; the uint wraps if built from a negative int.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dhq(JEGA.Utilities.Design* p0, uint p1);

	/// <summary>
	/// Same Design and uint to double signature as dhq.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dhr(JEGA.Utilities.Design* p0, uint p1);

	/// <summary>
	/// Returns a uint from a Design, same shape as dhp.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dhs(JEGA.Utilities.Design* p0);

	/// <summary>
	/// Returns a uint from a Design, same shape as dhp.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dht(JEGA.Utilities.Design* p0);

	/// <summary>
	/// Returns a uint from a Design, same shape as dhp.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dhu(JEGA.Utilities.Design* p0);

	/// <summary>
	/// Same Design and uint to double signature as dhq and dhr.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dhv(JEGA.Utilities.Design* p0, uint p1);

	/// <summary>
	/// Returns an untyped pointer from a Design, the result-side counterpart to the void* parameter
	/// of dho.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* dhw(JEGA.Utilities.Design* p0);

	/// <summary>
	/// First of five one-argument Design calls returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhx(JEGA.Utilities.Design* p0);

	/// <summary>
	/// One-argument Design call returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhy(JEGA.Utilities.Design* p0);

	/// <summary>
	/// One-argument Design call returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dhz(JEGA.Utilities.Design* p0);

	/// <summary>
	/// One-argument Design call returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dia(JEGA.Utilities.Design* p0);

	/// <summary>
	/// Last of the five one-argument Design calls returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dib(JEGA.Utilities.Design* p0);

	/// <summary>
	/// Passes a Design pointer and a bool marshaled as one byte, 1 or 0.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dic(JEGA.Utilities.Design* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

	/// <summary>
	/// Two sbyte pointers and an int, with no result. As C# pointers they are passed as addresses
	/// with no string conversion, so the caller must supply null-terminated bytes if they are read
	/// as text.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void die(sbyte* p0, sbyte* p1, int p2);

	/// <summary>
	/// Returns a std.wp pointer from a DesignTarget; dip below takes a std.wp and a uint.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.wp* dif(JEGA.Utilities.DesignTarget* p0);

	/// <summary>
	/// Returns a uint from a DesignTarget.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dig(JEGA.Utilities.DesignTarget* p0);

	/// <summary>
	/// Returns a uint from a DesignTarget, same shape as dig.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dih(JEGA.Utilities.DesignTarget* p0);

	/// <summary>
	/// Returns the DesignTarget pointer linked to a Design.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignTarget* dii(JEGA.Utilities.Design* p0);

	/// <summary>
	/// One Design pointer in, one out.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.Design* dij(JEGA.Utilities.Design* p0);

	/// <summary>
	/// One-argument Design call returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dik(JEGA.Utilities.Design* p0);

	/// <summary>
	/// One-argument dil overload; returns a DesignOFSortSet pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignOFSortSet* dil(JEGA.Utilities.DesignOFSortSet* p0);

	/// <summary>
	/// Void call on a DesignOFSortSet pointer; nothing comes back, so the set's state afterwards
	/// can only be seen through further calls.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dim(JEGA.Utilities.DesignOFSortSet* p0);

	/// <summary>
	/// Two-in, one-out call for DominatedPredicate pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DominatedPredicate* din(JEGA.Utilities.DominatedPredicate* p0, JEGA.Utilities.DominatedPredicate* p1);

	/// <summary>
	/// Takes a ConstraintInfo and a Design pointer and returns a double.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dio(JEGA.Utilities.ConstraintInfo* p0, JEGA.Utilities.Design* p1);

	/// <summary>
	/// Returns a pointer to a ConstraintInfo pointer from a std.wp and a uint. Dereferencing it
	/// once gives a ConstraintInfo pointer, which may itself need a null check before use.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.ConstraintInfo** dip(std.wp* p0, uint p1);

	/// <summary>
	/// Takes a std.xd, a std.xr and a pointer to a Design pointer, and returns a std.xr pointer. p2
	/// is a double indirection, so the Design pointer it addresses must itself stay in place.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xr* diq(std.xd* p0, std.xr* p1, JEGA.Utilities.Design** p2);

	/// <summary>
	/// Takes a std.xc and a std.xr pointer and returns a std.xr; div, diw and dix then read, step
	/// and compare std.xr values.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xr* dir(std.xc* p0, std.xr* p1);

	/// <summary>
	/// Same std.xc and std.xr shape as dir under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xr* dte(std.xc* p0, std.xr* p1);

	/// <summary>
	/// Same std.xc and std.xr shape as dir and dte.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xr* dis(std.xc* p0, std.xr* p1);

	/// <summary>
	/// Same std.xc and std.xr shape as dir, dte and dis.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xr* dtf(std.xc* p0, std.xr* p1);

	/// <summary>
	/// Returns a uint from a std.xc.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dit(std.xc* p0);

	/// <summary>
	/// One-argument std.xc call returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool diu(std.xc* p0);

	/// <summary>
	/// Returns a pointer to a Design pointer from a std.xr; dereference once to reach the Design
	/// pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.Design** div(std.xr* p0);

	/// <summary>
	/// One std.xr pointer in, one out, used when stepping a std.xr.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xr* diw(std.xr* p0);

	/// <summary>
	/// Compares two std.xr pointers, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dix(std.xr* p0, std.xr* p1);

	/// <summary>
	/// Void call on a std.yv pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void diy(std.yv* p0);

	/// <summary>
	/// One std.aec pointer in, one out; djt below also starts from a std.aec.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aec* diz(std.aec* p0);

	/// <summary>
	/// Void call on a std.aei pointer; djb to dje also take std.aei.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dja(std.aei* p0);

	/// <summary>
	/// Takes a std.aei and a std.aed pointer and returns a std.aed; djf and djg then work on the
	/// std.aed.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aed* djb(std.aei* p0, std.aed* p1);

	/// <summary>
	/// Same std.aei and std.aed shape as djb under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aed* djc(std.aei* p0, std.aed* p1);

	/// <summary>
	/// Returns a uint from a std.aei.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint djd(std.aei* p0);

	/// <summary>
	/// Takes a std.aei, a std.aed and a std.aee pointer and returns a std.aed, adding a std.aee
	/// argument to the shape of djb.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aed* dje(std.aei* p0, std.aed* p1, std.aee* p2);

	/// <summary>
	/// Returns a std.aej pointer from a std.aed.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aej* djf(std.aed* p0);

	/// <summary>
	/// One std.aed pointer in, one out, used when stepping a std.aed.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aed* djg(std.aed* p0);

	/// <summary>
	/// One std.aee pointer in, one out.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aee* djh(std.aee* p0);

	/// <summary>
	/// Compares two std.aee pointers, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dji(std.aee* p0, std.aee* p1);

	/// <summary>
	/// Returns a std.aej pointer from a std.aef, the std.aef counterpart of djf.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aej* djj(std.aef* p0);

	/// <summary>
	/// Two-in, one-out call for std.aet pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aet* djk(std.aet* p0, std.aet* p1);

	/// <summary>
	/// Two-in, one-out call for std.aem pointers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aem* djl(std.aem* p0, std.aem* p1);

	/// <summary>
	/// Returns a pointer to a Design pointer from a JEGA.Utilities.xe.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.Design** djm(JEGA.Utilities.xe* p0);

	/// <summary>
	/// Void call on a JEGA.Utilities.xe pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void djn(JEGA.Utilities.xe* p0);

	/// <summary>
	/// Two-argument DesignOFSortSet call returning a DesignOFSortSet pointer, with the same
	/// signature as the second dil overload below.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignOFSortSet* djo(JEGA.Utilities.DesignOFSortSet* p0, JEGA.Utilities.DesignOFSortSet* p1);

	/// <summary>
	/// Takes an eddy.utilities.xt and a uint and returns a double pointer into native memory. A
	/// negative index cast to p1 wraps to a huge value rather than failing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double* djp(eddy.utilities.xt* p0, uint p1);

	/// <summary>
	/// Returns a uint from an eddy.utilities.xt, next to djp, which takes a uint.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint djq(eddy.utilities.xt* p0);

	/// <summary>
	/// Takes a std.aaq and two double pointers and returns a std.aaq pointer. Both doubles are
	/// passed by address, so they must stay put for the call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aaq* djr(std.aaq* p0, double* p1, double* p2);

	/// <summary>
	/// Takes a std.afh, a std.aaq and a pointer to a Design pointer and returns a std.afh, linking
	/// std.aaq values to designs.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.afh* djs(std.afh* p0, std.aaq* p1, JEGA.Utilities.Design** p2);

	/// <summary>
	/// Takes a std.aec, a std.aed and a std.afh pointer and returns a std.aed, joining the std.aec
	/// and std.afh groups.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.aed* djt(std.aec* p0, std.aed* p1, std.afh* p2);

	/// <summary>
	/// Compares two std.aaq pointers, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dju(std.aaq* p0, std.aaq* p1);

	/// <summary>
	/// Two doubles in, one double out, with no pointer parameters, so it cannot write caller memory
	/// through its arguments.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern double djv(double p0, double p1);

	/// <summary>
	/// Parameterless call returning a uint.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern uint djw();

	/// <summary>
	/// Parameterless call returning a std.ci pointer owned on the native side.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ci* djx();

	/// <summary>
	/// Parameterless call returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern bool djy();

	/// <summary>
	/// Takes a std.ci, a byte pointer, a uint and a Logger.FatalBehavior enum, returning a U1 bool.
	/// The enum goes by its underlying integer, so an undefined value is passed through unchecked.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool djz(std.ci* p0, byte* p1, uint p2, JEGA.Logging.Logger.FatalBehavior p3);

	/// <summary>
	/// One uint in, one uint out, with no pointer arguments.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern uint dka(uint p0);

	/// <summary>
	/// Void call on a raw byte pointer; the caller keeps those bytes alive and unmoved for the
	/// call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dkb(byte* p0);

	/// <summary>
	/// Parameterless void call; its only effect can be on native state.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void dkc();

	/// <summary>
	/// Takes a Driver, a DesignOFSortSet and an AlgorithmConfig pointer and returns a
	/// DesignOFSortSet pointer. p1 and the result share a type, so the returned set is the one to
	/// read afterwards.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignOFSortSet* dkd(JEGA.FrontEnd.Driver* p0, JEGA.Utilities.DesignOFSortSet* p1, JEGA.FrontEnd.AlgorithmConfig* p2);

	/// <summary>
	/// Takes a Driver and an AlgorithmConfig pointer and returns a GeneticAlgorithm pointer. dkf,
	/// dkg and dkh below then take a Driver with that algorithm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Algorithms.GeneticAlgorithm* dke(JEGA.FrontEnd.Driver* p0, JEGA.FrontEnd.AlgorithmConfig* p1);

	/// <summary>
	/// Passes a Driver and a GeneticAlgorithm and returns a U1 bool, which reads as true for any
	/// nonzero native byte.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dkf(JEGA.FrontEnd.Driver* p0, JEGA.Algorithms.GeneticAlgorithm* p1);

	/// <summary>
	/// Takes a Driver, a DesignOFSortSet and a GeneticAlgorithm and returns a DesignOFSortSet
	/// pointer, matching dkd but driven by an algorithm pointer instead of a config.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignOFSortSet* dkg(JEGA.FrontEnd.Driver* p0, JEGA.Utilities.DesignOFSortSet* p1, JEGA.Algorithms.GeneticAlgorithm* p2);

	/// <summary>
	/// Void call on a Driver and a GeneticAlgorithm pointer; once it returns, the algorithm pointer
	/// should not be used again unless the native side keeps it valid.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dkh(JEGA.FrontEnd.Driver* p0, JEGA.Algorithms.GeneticAlgorithm* p1);

	/// <summary>
	/// Takes a Driver and a ProblemConfig pointer and returns a Driver pointer; dmi through dng
	/// below work on ProblemConfig.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.FrontEnd.Driver* dki(JEGA.FrontEnd.Driver* p0, JEGA.FrontEnd.ProblemConfig* p1);

	/// <summary>
	/// Takes an eddy.utilities.xt and a DesignOFSortSet pointer and returns an eddy.utilities.xt;
	/// djp and djq then read from the xt.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe eddy.utilities.xt* dkj(eddy.utilities.xt* p0, JEGA.Utilities.DesignOFSortSet* p1);

	/// <summary>
	/// Parameterless call returning a Logger pointer owned on the native side.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Logging.Logger* dkk();

	/// <summary>
	/// Returns an eddy.logging.cy pointer from a Logger; dkx, dky and dld then use that pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe eddy.logging.cy* dkl(JEGA.Logging.Logger* p0);

	/// <summary>
	/// Parameterless call returning a raw byte pointer into native memory.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte* dkm();

	/// <summary>
	/// Parameterless call returning a raw byte pointer, same shape as dkm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte* dkn();

	/// <summary>
	/// Void call on a JEGA.Logging.text_entry pointer; dll below builds and returns one.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dko(JEGA.Logging.text_entry* p0);

	/// <summary>
	/// Returns a uint from a DesignTarget, same shape as dig and dih.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dkp(JEGA.Utilities.DesignTarget* p0);

	/// <summary>
	/// Passes a Design pointer and a one-byte bool, same signature as dic under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dkq(JEGA.Utilities.Design* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

	/// <summary>
	/// Returns the GeneticAlgorithm pointer linked to a GeneticAlgorithmOperator.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Algorithms.GeneticAlgorithm* dkr(JEGA.Algorithms.GeneticAlgorithmOperator* p0);

	/// <summary>
	/// Takes a DesignGroup and a std.xo pointer and returns a std.xo; dkz, dla and dlb then read,
	/// step and compare std.xo values.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xo* dks(JEGA.Utilities.DesignGroup* p0, std.xo* p1);

	/// <summary>
	/// Same DesignGroup and std.xo shape as dks under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xo* dkt(JEGA.Utilities.DesignGroup* p0, std.xo* p1);

	/// <summary>
	/// Returns a uint from a DesignGroup.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dku(JEGA.Utilities.DesignGroup* p0);

	/// <summary>
	/// Void call on an EvaluatorCreator pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dkv(JEGA.FrontEnd.EvaluatorCreator* p0);

	/// <summary>
	/// One EvaluatorCreator pointer in, one out.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.FrontEnd.EvaluatorCreator* dkw(JEGA.FrontEnd.EvaluatorCreator* p0);

	/// <summary>
	/// Takes an eddy.logging.cy and two byte pointers and returns a U1 bool; the byte pointers
	/// carry no length, so the native side decides how far to read.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dkx(eddy.logging.cy* p0, byte* p1, byte* p2);

	/// <summary>
	/// Returns a byte pointer from an eddy.logging.cy; the bytes stay owned by native code.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte* dky(eddy.logging.cy* p0);

	/// <summary>
	/// Returns a pointer to a Design pointer from a std.xo; dereference once to reach the Design.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.Design** dkz(std.xo* p0);

	/// <summary>
	/// One std.xo pointer in, one out, used when stepping a std.xo.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.xo* dla(std.xo* p0);

	/// <summary>
	/// Compares two std.xo pointers, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dlb(std.xo* p0, std.xo* p1);

	/// <summary>
	/// First dlc overload: std.ci, sbyte and std.ci pointers in that order, returning a std.ci
	/// pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ci* dlc(std.ci* p0, sbyte* p1, std.ci* p2);

	/// <summary>
	/// Second dlc overload with the sbyte pointer moved last. C# resolves the two overloads by
	/// argument order, so passing two std.ci pointers with an sbyte pointer in the middle picks the
	/// first overload.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ci* dlc(std.ci* p0, std.ci* p1, sbyte* p2);

	/// <summary>
	/// Takes an eddy.logging.cy, a byte pointer and a text_entry pointer and returns a U1 bool; it
	/// pairs the logging handle from dkl with an entry from dll.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dld(eddy.logging.cy* p0, byte* p1, JEGA.Logging.text_entry* p2);

	/// <summary>
	/// Void call on a GeneticAlgorithmEvaluator and a Design pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dle(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0, JEGA.Utilities.Design* p1);

	/// <summary>
	/// Takes a GeneticAlgorithmEvaluator and a DesignGroup and returns a U1 bool, the group-level
	/// counterpart of dlg.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dlf(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0, JEGA.Utilities.DesignGroup* p1);

	/// <summary>
	/// Takes a GeneticAlgorithmEvaluator and a single Design and returns a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dlg(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0, JEGA.Utilities.Design* p1);

	/// <summary>
	/// Takes a GeneticAlgorithmEvaluator and a GeneticAlgorithm pointer and returns a
	/// GeneticAlgorithmEvaluator pointer, tying the evaluator to that algorithm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Algorithms.GeneticAlgorithmEvaluator* dlh(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0, JEGA.Algorithms.GeneticAlgorithm* p1);

	/// <summary>
	/// Void call on a GeneticAlgorithmEvaluator pointer; the evaluator should not be used
	/// afterwards unless the native side leaves it valid.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dli(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0);

	/// <summary>
	/// Returns the DesignTarget pointer linked to a GeneticAlgorithmOperator.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignTarget* dlj(JEGA.Algorithms.GeneticAlgorithmOperator* p0);

	/// <summary>
	/// Takes a DesignTarget and a Design pointer and returns a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dlk(JEGA.Utilities.DesignTarget* p0, JEGA.Utilities.Design* p1);

	/// <summary>
	/// Takes a text_entry, a byte pointer and a std.ci pointer and returns a text_entry pointer,
	/// later passed to dko or dld.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Logging.text_entry* dll(JEGA.Logging.text_entry* p0, byte* p1, std.ci* p2);

	/// <summary>
	/// Returns a double from a FitnessRecord; dlm, dlp, dlq and dlr share this one-argument shape.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dlm(JEGA.Algorithms.FitnessRecord* p0);

	/// <summary>
	/// Passes a FitnessRecord, a Design and a double, returning a U1 bool; the double goes by
	/// value, so the caller's copy is not changed.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dln(JEGA.Algorithms.FitnessRecord* p0, JEGA.Utilities.Design* p1, double p2);

	/// <summary>
	/// Takes a FitnessRecord and a Design and returns a double.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dlo(JEGA.Algorithms.FitnessRecord* p0, JEGA.Utilities.Design* p1);

	/// <summary>
	/// Returns a double from a FitnessRecord, same shape as dlm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dlp(JEGA.Algorithms.FitnessRecord* p0);

	/// <summary>
	/// Returns a double from a FitnessRecord, same shape as dlm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dlq(JEGA.Algorithms.FitnessRecord* p0);

	/// <summary>
	/// Returns a double from a FitnessRecord, same shape as dlm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe double dlr(JEGA.Algorithms.FitnessRecord* p0);

	/// <summary>
	/// Returns a uint from a FitnessRecord.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dls(JEGA.Algorithms.FitnessRecord* p0);

	/// <summary>
	/// Takes a FitnessRecord and a uint and returns a FitnessRecord pointer; a negative int cast to
	/// p1 wraps, for example -1 becomes 4294967295.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Algorithms.FitnessRecord* dlt(JEGA.Algorithms.FitnessRecord* p0, uint p1);

	/// <summary>
	/// Second dil overload on two DesignOFSortSet pointers; overload resolution by argument count
	/// separates it from the one-argument dil.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignOFSortSet* dil(JEGA.Utilities.DesignOFSortSet* p0, JEGA.Utilities.DesignOFSortSet* p1);

	/// <summary>
	/// Returns a DesignOFSortSet pointer from a DesignGroup.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignOFSortSet* dlu(JEGA.Utilities.DesignGroup* p0);

	/// <summary>
	/// Returns a uint from a DesignGroup, same shape as dku.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dlv(JEGA.Utilities.DesignGroup* p0);

	/// <summary>
	/// Returns the DesignTarget pointer linked to a GeneticAlgorithm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignTarget* dlw(JEGA.Algorithms.GeneticAlgorithm* p0);

	/// <summary>
	/// Returns the DesignGroup pointer linked to a GeneticAlgorithm.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Utilities.DesignGroup* dlx(JEGA.Algorithms.GeneticAlgorithm* p0);

	/// <summary>
	/// Returns the Logger pointer linked to a GeneticAlgorithm; dkl turns a Logger into the
	/// eddy.logging.cy used for writing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Logging.Logger* dly(JEGA.Algorithms.GeneticAlgorithm* p0);

	/// <summary>
	/// Returns the GeneticAlgorithmEvaluator pointer linked to a GeneticAlgorithmOperatorSet.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Algorithms.GeneticAlgorithmEvaluator* dlz(JEGA.Algorithms.GeneticAlgorithmOperatorSet* p0);

	/// <summary>
	/// Returns the GeneticAlgorithmOperatorSet pointer linked to a GeneticAlgorithm, so dma and
	/// then dlz lead from an algorithm to its evaluator.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.Algorithms.GeneticAlgorithmOperatorSet* dma(JEGA.Algorithms.GeneticAlgorithm* p0);

	/// <summary>
	/// Returns a ulong from a GeneticAlgorithm, the only 64-bit unsigned result here; storing it in
	/// a uint would drop the high 32 bits.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ulong dmb(JEGA.Algorithms.GeneticAlgorithm* p0);

	/// <summary>
	/// Void call on a Logger pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dmc(JEGA.Logging.Logger* p0);

	/// <summary>
	/// Returns a uint from a GeneticAlgorithmEvaluator; dme and dmh share this shape.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dmd(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0);

	/// <summary>
	/// Returns a uint from a GeneticAlgorithmEvaluator, same shape as dmd.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dme(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0);

	/// <summary>
	/// One-argument GeneticAlgorithmEvaluator call returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmf(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0);

	/// <summary>
	/// One-argument GeneticAlgorithmEvaluator call returning a U1 bool, same shape as dmf.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmg(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0);

	/// <summary>
	/// Returns a uint from a GeneticAlgorithmEvaluator, same shape as dmd.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dmh(JEGA.Algorithms.GeneticAlgorithmEvaluator* p0);

	/// <summary>
	/// Void call on a ProblemConfig pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dmi(JEGA.FrontEnd.ProblemConfig* p0);

	/// <summary>
	/// Passes a ProblemConfig and a one-byte bool, with 1 for true and 0 for false.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dmj(JEGA.FrontEnd.ProblemConfig* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmk(JEGA.FrontEnd.ProblemConfig* p0);

	/// <summary>
	/// Passes a ProblemConfig and a uint; a negative int cast to p1 arrives as a large value.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dml(JEGA.FrontEnd.ProblemConfig* p0, uint p1);

	/// <summary>
	/// Returns a uint from a ProblemConfig, the read-side shape next to dml.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dmm(JEGA.FrontEnd.ProblemConfig* p0);

	/// <summary>
	/// First of a run of ProblemConfig calls that take a std.ci plus numeric or container arguments
	/// and return a U1 bool. This one passes two doubles and an int by value.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmn(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, double p3, int p4);

	/// <summary>
	/// ProblemConfig, std.ci and std.sd; the std.sd goes by pointer, so it must stay alive for the
	/// call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmo(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, std.sd* p2);

	/// <summary>
	/// ProblemConfig, std.ci and two ints by value, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmp(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, int p2, int p3);

	/// <summary>
	/// ProblemConfig, std.ci and a std.se pointer, the std.se variant of dmo.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmq(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, std.se* p2);

	/// <summary>
	/// ProblemConfig and std.ci only, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmr(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1);

	/// <summary>
	/// Same ProblemConfig, std.ci and std.sd signature as dmo under another name.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dms(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, std.sd* p2);

	/// <summary>
	/// Same ProblemConfig, std.ci and std.sd signature as dmo and dms.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmt(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, std.sd* p2);

	/// <summary>
	/// ProblemConfig, std.ci, one double and a std.sd pointer, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmu(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, std.sd* p3);

	/// <summary>
	/// ProblemConfig, std.ci, two doubles and a std.sd pointer, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmv(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, double p3, std.sd* p4);

	/// <summary>
	/// ProblemConfig and std.ci only, same shape as dmr.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmw(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1);

	/// <summary>
	/// ProblemConfig and std.ci only, same shape as dmr and dmw.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmx(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1);

	/// <summary>
	/// ProblemConfig, std.ci and one double, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmy(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2);

	/// <summary>
	/// ProblemConfig, std.ci and two doubles, returning a U1 bool.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dmz(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, double p3);

	/// <summary>
	/// Same ProblemConfig, std.ci, double and std.sd signature as dmu.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dna(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, std.sd* p3);

	/// <summary>
	/// Same ProblemConfig, std.ci, two doubles and std.sd signature as dmv.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dnb(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, double p3, std.sd* p4);

	/// <summary>
	/// Same ProblemConfig, std.ci, two doubles and std.sd signature as dmv and dnb.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dnc(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, double p3, std.sd* p4);

	/// <summary>
	/// Same ProblemConfig, std.ci and one double signature as dmy.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dnd(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2);

	/// <summary>
	/// Same ProblemConfig, std.ci and two doubles signature as dmz.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dne(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, double p3);

	/// <summary>
	/// Same ProblemConfig, std.ci and two doubles signature as dmz and dne, and the last of the
	/// ProblemConfig bool calls.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static extern unsafe bool dnf(JEGA.FrontEnd.ProblemConfig* p0, std.ci* p1, double p2, double p3);

	/// <summary>
	/// One ProblemConfig pointer in, one out.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe JEGA.FrontEnd.ProblemConfig* dng(JEGA.FrontEnd.ProblemConfig* p0);

	/// <summary>
	/// Returns an eddy.utilities.wr pointer from a Design.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe eddy.utilities.wr* dnh(JEGA.Utilities.Design* p0);

	/// <summary>
	/// Returns a uint from an eddy.utilities.aau.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dni(eddy.utilities.aau* p0);

	/// <summary>
	/// Reads through an int pointer and returns a single signed byte, so any result outside -128 to
	/// 127 cannot be expressed.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte dnj(int* p0);

	/// <summary>
	/// Reads through an int pointer and returns an int; it has the same input as dnj but a full
	/// 32-bit result.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int dnk(int* p0);

	/// <summary>
	/// ThisCall binding in mems.dll on a std.di pointer as the object, returning a std.di pointer;
	/// SetLastError=true saves the thread's last Win32 error afterwards.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??0?$basic_filebuf@DU?$char_traits@D@std@@@std@@QAE@abcdefgh$$QA_K@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.di* dnl(std.di* p0);

	/// <summary>
	/// Uses the same library and entry point string as dcl, so this reaches that native function
	/// through a std.di pointer instead of a std._Container_base12 pointer.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??1_Container_base12@std@@QAE@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dnm(std.di* p0);

	/// <summary>
	/// ThisCall binding in mems.dll on a std.di object, returning an int; a result read as a count
	/// cannot go above int.MaxValue.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "?size@?$unit@VDesign@Design@Utilities@JEGA@@V456@V?$allocator@VDesign@Design@Utilities@JEGA@@@std@@@std@@QBEIXZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int dnn(std.di* p0);

	/// <summary>
	/// ThisCall binding whose object pointer is a std.du, with a std.di pointer pushed as the
	/// argument and a std.di pointer returned.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "?_Getmeps@?$basic_filebuf@DU?$char_traits@D@std@@@std@@IAEPAU_iobuf@@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.di* dno(std.du* p0, std.di* p1);

	/// <summary>
	/// Parameterless unmanaged call returning an untyped pointer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// Imported from the release runtime, MSVCR100.dll, with Cdecl. It reports a runtime error by
	/// the int code given and ends the process, so code after the call does not run.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("MSVCR100.dll", EntryPoint = "_amsg_exit", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	/// <summary>
	/// Parameterless unmanaged call; it sets up the security cookie checked by stack-guarded
	/// functions, so it has to run before any such function returns.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	/// <summary>
	/// Kernel32 Sleep with StdCall; it suspends the calling thread for p0 milliseconds. Passing 0
	/// gives up the rest of the time slice, and the wait can last longer than asked because of
	/// scheduler granularity.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	/// <summary>
	/// C runtime cleanup from msvcrt.dll that runs exit-time handlers and flushes streams but
	/// returns instead of ending the process.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// ThisCall binding in mems.dll taking two std._Container_base12 pointers and returning one; p0
	/// is the object and p1 the argument pushed on the stack.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??0SwappableIntArrayRepresentor@eddy@@QAE@ABV01@@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std._Container_base12* dnp(std._Container_base12* p0, std._Container_base12* p1);

	/// <summary>
	/// ThisCall binding in mems.dll on a std._Container_base12 object with no result.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "??1_NPos?$basic_filebuf@DU?$char_traits@D@std@@@std@@UAE@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dnq(std._Container_base12* p0);

	/// <summary>
	/// ThisCall binding in mems.dll on a std.locale.facet object with no result; paired with dns
	/// below on the same facet type.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "?_Decref@facet@locale@std@@MAEPAV123@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dnr(std.locale.facet* p0);

	/// <summary>
	/// ThisCall binding in mems.dll that takes a std.locale.facet object and returns a facet
	/// pointer, the counterpart to dnr.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("mems.dll", EntryPoint = "?_Incref@locale@std@@QAE@XZ", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.locale.facet* dns(std.locale.facet* p0);

	[System.Runtime.InteropServices.DllImport("msvcr100d.dll", EntryPoint = "??2@YAPAXIHPBDH@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint p0, std._DebugHeapTag_t* p1, sbyte* p2, int p3);

	/// <summary>
	/// Debug runtime call with StdCall that raises a native exception from an object pointer and a
	/// throw-info pointer. It does not return normally, so the statements after it run only if a
	/// handler resumes there.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcr100d.dll", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[System.Runtime.InteropServices.DllImport("msvcr100d.dll", EntryPoint = "??3@YAXPAXPBDH@Z", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0, std._DebugHeapTag_t* p1, sbyte* p2, int p3);

	/// <summary>
	/// C runtime free from the debug runtime; by the C standard a null pointer does nothing, and
	/// freeing the same block twice corrupts the heap.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("msvcr100d.dll", EntryPoint = "free", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void free(void* p0);

	/// <summary>
	/// C runtime memmove from the debug runtime: copies p2 bytes from p1 to p0 and returns p0, and
	/// gives the right result even when the two ranges overlap. The count is a uint, capping one
	/// copy at 4294967295 bytes.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("MSVCR100D.dll", EntryPoint = "memmove", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

	/// <summary>
	/// Debug runtime helper that takes two untyped pointers; both must point to live storage for
	/// the call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("MSVCR100D.dll", EntryPoint = "__ExceptionPtrCopy", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dnt(sbyte* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std._Lockit* dnu(std._Lockit* p0, int p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dnv(std._Lockit* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void dnw(int p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void dnx(int p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dny(sbyte* p0);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.exception* dcj(std.exception* p0, sbyte** p1);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std._DebugHeapTag_t* dnz();

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void doa(char* p0, char* p1, uint p2);

	[System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memcpy(void* p0, void* p1, uint p2);

	/// <summary>
	/// C++ runtime terminate from the debug runtime; it calls the installed terminate handler,
	/// which by default aborts the process, so it does not return to the caller.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("MSVCR100D.dll", EntryPoint = "terminate", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// Debug runtime filter that takes the _EXCEPTION_POINTERS of an exception in flight and
	/// returns an int disposition for the frame being unwound.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("MSVCR100D.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
}
