/*
 * Declares the managed entry points into the native library Sytator.C++.dll, which work on a
 * handle held as a long and on key and data arrays, plus one public helper that prints a file's
 * header. Besides the allocation, open, close and housekeeping calls, the class overloads a single
 * native function, LDB_IO_CALL, once for every pairing of twelve key array types with the same
 * twelve data array types, giving 144 signatures that all bind to one export. C# picks the
 * overload from the static types of the key and data arguments at compile time. The native side
 * receives only the operation number, the handle, the two array pointers and the two ints beside
 * them.
 */
namespace Sytator
{
using System.Numerics;
using System.Runtime.InteropServices;

/// <summary>
/// Declares no fields and only static members. The natives are internal, and PrintInfo is the one
/// public member, so outside callers reach the native library through it alone.
/// </summary>
public class _LightDB : _Sytator
{
	/// <summary>
	/// Takes the handle as a plain long (named p here, db elsewhere). Because every handle
	/// parameter is just a long, the compiler accepts any 64-bit number in its place and cannot
	/// flag a wrong value.
	/// </summary>
	[DllImport("Sytator.C++.dll")]
	internal static extern void LDB_Flush(long p);
	/// <summary>
	/// detail is forwarded as a plain int with no range check on this side. The call returns void,
	/// so nothing comes back through the signature.
	/// </summary>
	[DllImport("Sytator.C++.dll")]
	internal static extern void LDB_Verify(long p, int detail);
	/// <summary>
	/// pbytes travels as a pointer to its first element, and cb is passed separately rather than
	/// taken from pbytes.Length. Callers must keep cb within the array so native code stays inside
	/// it. io is a single int whose values this file does not define.
	/// </summary>
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_UserArea(long db, byte [] pbytes, int cb, int io);
	/// <summary>
	/// The only declaration that returns a long, and that type is what every other call except
	/// LDB_DumpHeader takes as its handle argument. This makes it the source of the value that
	/// callers pass on.
	/// </summary>
	[DllImport("Sytator.C++.dll")]
	internal static extern long LDB_Alloc();
	/// <summary>
	/// Takes back a long of the same kind LDB_Alloc returns. It returns void, so nothing here
	/// reports whether the release worked.
	/// </summary>
	[DllImport("Sytator.C++.dll")]
	internal static extern void LDB_Free(long p);
	/// <summary>
	/// Path and mode arrive as byte arrays rather than strings, so the marshaller adds no text
	/// conversion and no terminating zero: native code sees exactly the bytes the caller built. The
	/// layout is described by fKeyType, sKey, fDataType, sData, nItems and nPagesCached, all plain
	/// ints. The int result is the only feedback.
	/// </summary>
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_Open(long db, byte [] szPath, byte [] szMode,
		int fKeyType, int sKey, int fDataType, int sData, int nItems, int nPagesCached);
	[DllImport("Sytator.C++.dll")]
	internal static extern void LDB_Close(long db);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_GetMsg(long p, byte [] sz, int cb);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_GetFieldOffset(long p);
	[DllImport("Sytator.C++.dll")]
	internal static extern void LDB_SetFieldOffset(long p, int i);
	[DllImport("Sytator.C++.dll")]
	internal static extern void LDB_DumpHeader(string szPath);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, byte [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, sbyte [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ushort [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, short [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, uint [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, int [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, ulong [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, long [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, float [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, double [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, Complex [] pKey, int sKey, string pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, byte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, sbyte [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, ushort [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, short [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, uint [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, int [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, ulong [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, long [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, float [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, double [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, Complex [] pData, int sData);
	[DllImport("Sytator.C++.dll")]
	internal static extern int LDB_IO_CALL(int iFunc, long db, string pKey, int sKey, string pData, int sData);
	/// <summary>
	/// Forwards Path unchanged to LDB_DumpHeader. It needs no prior LDB_Alloc or LDB_Open because
	/// no handle is involved, and it returns nothing, so any output comes from the native side.
	/// </summary>
	public static void PrintInfo(string Path)
	{
		// A null Path is marshalled as a null pointer. Nothing on this side checks it first.
		LDB_DumpHeader(Path);
	}
}

}
