/*
 * Base class for objects backed by a handle from Sytator.C++.dll: it allocates that handle once
 * through SytatorAllocMemory and supplies the shared comparison helpers, error-code translation
 * and type-flag enums. Static setup runs once per process. The constructor, SetLicense or Dialog
 * first calls InitSystem, which runs CheckSolver so a DLL variant for the process bitness sits
 * next to the executable before InitSystem's own native calls. It then records environment,
 * version and processor details in gCfg. SetLicense and EnableLicense set the licence state (gLic,
 * gLicEnabled, gMessaged), and CheckLicense reads it on every construction. EPS and IndexBase are
 * static and shared by all instances.
 */
using System;
using System.Numerics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using Solralix;

namespace Sytator {
    //----------------------------------------------
	// Sytator:ベースオブジェクト
	//----------------------------------------------
	abstract public class _Sytator : IDisposable {
		//----------------------------------------------
		// Sytator:定数
		//----------------------------------------------
		internal const string gErrIndex = "配列インデックス[{0}] のエラー";
		internal const string gErrSize = "配列サイズにゼロ以下は指定できません。";
		internal const string gErrVecScal = "ベクトルとスカラーの演算";
		internal const string gErrVecVec = "ベクトルとベクトルの演算";
		internal const string gErrMatScal = "行列とスカラーの演算";
		internal const string gErrMatVec = "行列とベクトルの演算";
		internal const string gErrMatMat = "行列と行列の演算";
		internal const string gErrMinMaxV = "計算する固有値の最大値と最小値の指定が矛盾しています。";
		internal const string gErrMinMaxI = "計算する固有値の最大インデックスと最小インデックスの指定が矛盾しています。";
		internal const string gErrCondSparse = "疎な行列の条件数計算はサポートされていません。";
		internal const string gErrCond = "行列の条件数計算でエラーが発生しました（{0}）。";
		/// <summary>
		/// Status codes returned by native calls. GetErMsg maps each one to a message. C lets -1
		/// through as a non-failure and raises an error for -2 and below.
		/// </summary>
		internal const int ERROR_ZERO_ENTRY = -1;
		internal const int ERROR_NULL_PTR = -2;
		internal const int ERROR_BAD_INDEX = -3;
		internal const int ERROR_BAD_SIZE = -4;
		internal const int ERROR_ZERO_DIVISION = -5;
		internal const int ERROR_UNDEFINED_OPERATION = -6;
		internal const int ERROR_BAD_VECTOR = -7;
		internal const int ERROR_BAD_MATRIX = -8;
		internal const int ERROR_MEMORY_OVER = -9;

        //----------------------------------------------
        // Sytator:バージョン
        //----------------------------------------------
        private static int[] gVersions = { 1, 0, 0, 1, 1 };
		/// <summary>
		/// Packs the five version digits into one decimal number: { 1, 0, 0, 1, 1 } gives 10000 + 0
		/// + 0 + 10 + 1 = 10011. CheckSolver compares this value with SytatorGetSolverVersion.
		/// </summary>
		private static int gVersion = (gVersions[0] * 10000 + gVersions[1] * 1000 + gVersions[2] * 100 + gVersions[3] * 10 + gVersions[4]);

		//----------------------------------------------
		// Sytator:ライセンス
		//----------------------------------------------
		internal static Cfg gCfg = new Cfg(true);
		private static string m_User = "";
		private static string m_Serial="";
		private static string m_GivenKey = "";
		private static bool gfInitialized = false;
		private static int gMessaged = 0;
		private static int gLic = 0;
		private static int gExecCount = 0;
		private static int gExecDateCount = 301;
		private const int gMaxExecCount = 3001;
        private const int gMaxDateCount = 301;
		private static int gMaxMsg = 2000;
		private static bool gLicEnabled = false;
		private static bool gfSolverChecked = false;
		internal static int ExecCount { get { return gExecCount; } }
		internal static int DateCount { get { return gExecDateCount; } }
		/// <summary>
		/// Remaining counts are the limits minus the counters. With the initial values,
		/// RemainedExecCount is 3001 - 0 = 3001 and RemainedDateCount is 301 - 301 = 0.
		/// </summary>
		internal static int RemainedExecCount { get { return gMaxExecCount - gExecCount; } }
		internal static int RemainedDateCount { get { return gMaxDateCount - gExecDateCount; } }
		[DllImport("Sytator.C++.dll", EntryPoint = "RegCheckLic")]
		private static extern int RegCheckLic(int cLic);
		[DllImport("Sytator.C++.dll", EntryPoint = "RegCheckDate")]
		private static extern int RegCheckDate(int fLicensed, int d);

		[DllImport("Sytator.C++.dll")]
		private static extern int SytatorGetMaxThreds();

		/// <summary>
		/// Counts whole days from a fixed reference date to the local clock's current time. Partial
		/// days are dropped by TimeSpan.Days.
		/// </summary>
		internal static int CurDateCount()
		{
			DateTime d = new DateTime(2010, 1, 1);
			return (int)(DateTime.Now - d).Days;
		}
		internal static void InitSystem()
		{
			// Makes InitSystem a one-shot. Every later caller returns at once, even if the first
			// run ended early.
			if (gfInitialized)
			{
				return;
			}

			// Must come first, because the later steps call into Sytator.C++.dll, and P/Invoke
			// loads that library on the first call. GetVersionString also fills m_SolverType,
			// which SetLicense reads.
			CheckSolver();

			// The flag is set before the remaining steps. If one of them throws, the configuration
			// is not rebuilt on a later call.
			gfInitialized = true;

			gCfg.Clear();
			Group g = gCfg.GetGroup("");
			g.Comments.Add(";"
				+ " Sytator/Solralix for .Net \n"
				+ ";  Copyright © 2012 Sample Author. All rights reserved. \n"
				+ ";    Mail to: sytator@sample.example\n"
				+ ";    Web    : http://www.sample.example"
			);

			// Process and OS bitness are recorded separately, so a 32-bit process on a 64-bit OS
			// shows as OS=64, Application=32.
			if (Environment.Is64BitOperatingSystem) {
				gCfg["Environment", "OS"] = 64.ToString();
			}
			else {
				gCfg["Environment", "OS"] = 32.ToString();
			}
			if (Environment.Is64BitProcess) {
				gCfg["Environment", "Application"] = 64.ToString();
			}
			else {
				gCfg["Environment", "Application"] = 32.ToString();
			}
			// Starts as "false" on every initialization. Only a successful SetLicense overwrites
			// it.
			gCfg["User", "Licensed"] = "false";

			gCfg["Date", "Accessed"] = DateTime.Now.ToString();

			// Produces the dotted version with a trailing dot, for example "1.0.0.1.1.".
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < gVersions.Length; i++) {
				sb.Append(gVersions[i] + ".");
			}

			gCfg["Versions", "Sytator.Net"] = sb.ToString();
			gCfg["Versions", "Sytator.C++"] = GetVersionString();
			sb.Clear();
			// Recorded as "processors(max threads)", for example "8(8)".
			gCfg["Processors", "Count"] = SytatorGetNumOfProcessors() + "(" + SytatorGetMaxThreds() + ")";

			// Each Path entry whose text contains "Intel" or "intel" is stored under keys "1",
			// "2", … in the Intel section, in Path order. A missing Path variable records nothing.
			string path = Environment.GetEnvironmentVariable("Path");
			if (path != null) {
				String[] paths = path.Split(';');
				int cnt = 0;
				foreach (String pp in paths) {
					if (pp.Contains("Intel") || pp.Contains("intel")) {
						cnt++;
						gCfg["Intel", "" + cnt] = pp;
					}
				}
			}
			gCfg.Save();
		}

		/// <summary>
		/// True for any accepted licence level (1, 2 or 3). False while unlicensed or after a
		/// limited licence is rejected.
		/// </summary>
		internal static bool Lic { get {
			if (gLic > 0)
			{
				return true;
			}
			return false;
		}}
		static public string User { get { return m_User; } }
		static public string Serial { get { return m_Serial; } }
		static public bool SetLicense(string user, string serial, string key)
		{
			// Once a licence has been accepted, a second call cannot replace it.
			if (Lic)
			{
				return false;
			}
			InitSystem();
			// A null user, serial or key throws NullReferenceException here.
			user = user.Trim();
			serial = serial.Trim();
			key = key.Trim();
			string seed = GenSeed(user, serial);
			// The key must equal E applied to the space-stripped seed, compared exactly after
			// trimming.
			if (E(seed) != key)
			{
				return false;
			}

			m_User = user;
			m_Serial = serial;
			m_GivenKey = key;
			// The second character of the serial picks the level: 'P' gives 3, 'A' gives 1, and
			// anything else gives 2. A serial shorter than two characters throws
			// ArgumentOutOfRangeException.
			if (serial.Substring(1, 1) == "P")
			{
				gCfg["User", "Name"] = "商用ライセンス";
				gLic = 3;
			}
			else if (serial.Substring(1, 1) == "A")
			{
				// Only the part of the user name before the first '(' is shown. For "Name(Dept)"
				// that is "Name".
				gCfg["User", "Name"] = "限定ライセンス：" + m_User.Split('(')[0];
				gLic = 1;
			}
			else
			{
				gCfg["User", "Name"] = "個人ライセンス：" + m_User.Split('(')[0];
				gLic = 2;
			}

			gCfg["User", "Serial"] = serial;
			gCfg["User", "Licensed"] = true.ToString();
			gCfg.Save();

			// A negative solver type means the dynamically linked DLL is loaded, and level 1 is
			// refused with it. gLic drops to 0, so Lic becomes false.
			if (gLic == 1 && GetSytatorSolverType() < 0)
			{
				gLic = 0;
				MessageBox.Show(
					"限定ライセンスは Sytator.C++.Dll のスタティックリンク版のみ使用可能です。" +
					"\n実行環境や設定した Sytator.C++.Dll をご確認ください。" +
					"\n以後「評価版」として実行します。", 
					"DLL ライセンスエラー"
				);
				return false;
			}
			gLicEnabled = true;
			return true;
		}
		static public bool EnableLicense(string key, bool enable)
		{
			// Re-arms the licence dialog whatever the outcome, so the next CheckLicense can show
			// it again.
			gMessaged = 0;
			if (!Lic)
			{
				return false;
			}

			// A key different from the one accepted by SetLicense leaves the state unchanged and
			// reports it.
			if (key.Trim() != m_GivenKey)
			{
				return gLicEnabled;
			}
			if (gLicEnabled == enable)
			{
				return gLicEnabled;
			}
			gLicEnabled = enable;

			return gLicEnabled;
		}
		internal static void CheckLicense()
		{
			// The dialog is skipped only when a licence exists and is enabled. A disabled licence
			// still reaches the dialog.
			if (gLicEnabled && Lic) {
				return;
			}
			if (gMessaged < 0)
			{
				return;
			}
			// Shows the dialog only while gMessaged is 0, then sets it to 1. Later constructions
			// stay silent until EnableLicense resets it.
			if (gMessaged == 0)
			{
				FormLic lic = new FormLic();
				// The execution-count label is hidden for licensed users whose licence is merely
				// disabled.
				if (Lic) {
					lic.lblExecCount.Visible = false;
				}
				lic.ShowDialog();
				gMessaged = 1;
			}
		}
		/// <summary>
		/// The prefix depends on whether the serial starts with "M". ASCII spaces and full-width
		/// spaces (U+3000) are then removed, so "A B" and "AB" give the same seed.
		/// </summary>
		private static string GenSeed(string user, string serial)
		{
			string seed;
			if (serial.StartsWith("M"))
			{
				seed = "SYTATOR:" + serial + user;
			}
			else
			{
				seed = "SOLRALIX:" + serial + user;
			}
			seed = seed.Replace(" ","");
			seed = seed.Replace("　","");
			return seed;
		}

		/// <summary>
		/// Returns null for null or blank input. Otherwise it returns the first character of the
		/// trimmed text followed by 32 uppercase hex digits of an MD5 digest. Seeds from GenSeed
		/// always begin with 'S', so their keys do too.
		/// </summary>
		private static String E(string seed)
		{
			if (seed == null)
			{
				return null;
			}
			string t = seed.Trim();
			if (t == "")
			{
				return null;
			}
			string t0 = t.Substring(0,1);
			// UTF-16 gives an even byte count, so the two indices meet without leaving a middle
			// byte unprocessed.
			byte[] ba = Encoding.Unicode.GetBytes(t);
			int i = 0;
			int j = ba.Length - 1;

			bool f = true;
			byte b80 = 128;
			byte u, bi, bj, rb;

			// Walks inward from both ends, swapping each pair. The byte from the left end is
			// rotated on even steps and the byte from the right end on odd steps.
			while (i < j)
			{
				bi = ba[i];
				bj = ba[j];
				if (f)
				{
					u = bi;
				}
				else
				{
					u = bj;
				}
				// Rotates the byte left by one bit, with the high bit wrapping to bit 0. 0x81
				// becomes 0x02 after the shift and 0x03 after the increment.
				rb = (byte)(u & b80);
				u <<= 1;
				if (rb != 0)
				{
					u++;
				}
				if (f)
				{
					ba[i++] = bj;
					ba[j--] = u;
				}
				else
				{
					ba[i++] = u;
					ba[j--] = bi;
				}
				f = !f;
			}
			// The scrambled bytes are hashed, and each of the 16 digest bytes becomes two hex
			// digits.
			MD5 md5 = MD5.Create();
			ba = md5.ComputeHash(ba);
			StringBuilder sb = new StringBuilder();
			for (i = 0; i < ba.Length; i++)
			{
				sb.Append(ba[i].ToString("X2"));
			}

			return t0 + sb.ToString();
		}
		/// <summary>
		/// Expects the layout: 'M' or 'D', then a level letter, a six-digit number, an
		/// eight-character hex check and a positive integer tail. Inputs shorter than this throw
		/// ArgumentOutOfRangeException from Substring instead of returning false.
		/// </summary>
		private static bool IsValidSerial(string ser)
		{
			Int32 u32 = 0;
			if (ser.StartsWith("M") || ser.StartsWith("D"))
			{
				ser = ser.Substring(1);
			}
			else
			{
				return false;
			}

			// The level letter adds its own weight to the checksum: A=1, S=2, P=3.
			if (ser.StartsWith("A"))
			{
				u32 = 1;
			}
			else if (ser.StartsWith("S"))
			{
				u32 = 2;
			}
			else if (ser.StartsWith("P"))
			{
				u32 = 3;
			}
			else
			{
				return false;
			}
			ser = ser.Substring(1);
			string yymmdd = ser.Substring(0, 6);
			ser = ser.Substring(6);

			Int32 n = 0;
			if (!Int32.TryParse(yymmdd, out n))
			{
				return false;
			}
			// The six-digit field must lie within 10111..311299 inclusive.
			if (n < 10111 || n > 311299)
			{
				return false;
			}
			u32 += n;

			string chk = ser.Substring(0, 8);
			ser = ser.Substring(8);
			if (!Int32.TryParse(ser, out n))
			{
				return false;
			}
			if (n <= 0)
			{
				return false;
			}
			u32 += n;
			// The check field must equal level + number + tail as eight uppercase hex digits.
			// Level 2, number 100000 and tail 7 give 100009, written "000186A9".
			if (u32.ToString("X8") != chk)
			{
				return false;
			}
			return true;
		}
		//----------------------------------------------
		// Sytator:ソルバー情報
		//----------------------------------------------
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGetSolverVersion();
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGetSolverPlatform();
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGetNumOfProcessors();

		/// <summary>
		/// Set by GetSytatorSolverVersion from SytatorGetSolverPlatform. A positive value means
		/// static link, a negative one means dynamic link, and 0 means not yet queried.
		/// </summary>
		private static int m_SolverType = 0;
		internal static int GetSytatorSolverType() { return m_SolverType; }

		/// <summary>
		/// Makes sure Sytator.C++.Dll in the startup folder is one of the four variants for the
		/// current bitness, copying one over it if needed. It then checks the loaded version
		/// against gVersion. The D-named variant gets a positive linkType and is preferred; the
		/// plain one gets a negative linkType.
		/// </summary>
		public static bool CheckSolver()
		{
			if (gfSolverChecked)
			{
				return true;
			}
			string dir = Application.StartupPath;
			string target = Application.StartupPath + "\\Sytator.C++.Dll";
			FileInfo fiD32 = null;
			FileInfo fiD64 = null;
			FileInfo fi32 = null;
			FileInfo fi64 = null;
			FileInfo fiTarget = null;
			int solverVersion = -1;
			// Set before any work, so every later call returns true without checking again,
			// whatever the first call found.
			gfSolverChecked = true;
			int bits = 32;
			int linkType = 0;
			try
			{
				string file = dir + "\\Sytator.C++D32.Dll";
				if (File.Exists(file))
				{
					fiD32 = new FileInfo(file);
				}
				file = dir + "\\Sytator.C++D64.Dll";
				if (File.Exists(file))
				{
					fiD64 = new FileInfo(file);
				}
				file = dir + "\\Sytator.C++32.Dll";
				if (File.Exists(file))
				{
					fi32 = new FileInfo(file);
				}
				file = dir + "\\Sytator.C++64.Dll";
				if (File.Exists(file))
				{
					fi64 = new FileInfo(file);
				}
				if (File.Exists(target))
				{
					fiTarget = new FileInfo(target);
				}
				if (Environment.Is64BitProcess)
				{
					bits = 64;
				}
				else
				{
					bits = 32;
				}

				// With no target present, the preferred variant for the bitness is copied in. If
				// neither variant exists, linkType stays 0.
				if (fiTarget == null)
				{
					if (bits == 64)
					{
						if (fiD64 != null)
						{
							fiTarget = fiD64;
							fiD64.CopyTo(target, true);
							linkType = 64;
						}
						else if (fi64 != null)
						{
							fiTarget = fi64;
							fi64.CopyTo(target, true);
							linkType = -64;
						}
					}
					if (bits == 32)
					{
						if (fiD32 != null)
						{
							fiTarget = fiD32;
							fiD32.CopyTo(target, true);
							linkType = 32;
						}
						else if (fi32 != null)
						{
							fiTarget = fi32;
							fi32.CopyTo(target, true);
							linkType = -32;
						}
					}
				}
				else if (bits == 64)
				{
					// Identifies which variant the existing target came from by equal length and
					// last-write time, which a Windows file copy carries over. If both match, the
					// plain variant is checked second and wins.
					if (fiD64 != null && fiTarget.Length == fiD64.Length && fiTarget.LastWriteTimeUtc == fiD64.LastWriteTimeUtc)
					{
						linkType = 64;
					}
					if (fi64 != null && fiTarget.Length == fi64.Length && fiTarget.LastWriteTimeUtc == fi64.LastWriteTimeUtc)
					{
						linkType = -64;
					}
					// An unrecognised target is overwritten with a known variant, preferring the
					// D-named one.
					if (linkType == 0)
					{
						if (fiD64 != null)
						{
							fiTarget = fiD64;
							fiD64.CopyTo(target, true);
							linkType = 64;
						}
						else if (fi64 != null)
						{
							fiTarget = fi64;
							fi64.CopyTo(target, true);
							linkType = -64;
						}
					}
				}
				else
				{
					if (fiD32 != null && fiTarget.Length == fiD32.Length && fiTarget.LastWriteTimeUtc == fiD32.LastWriteTimeUtc)
					{
						linkType = 32;
					}
					if (fi32 != null && fiTarget.Length == fi32.Length && fiTarget.LastWriteTimeUtc == fi32.LastWriteTimeUtc)
					{
						linkType = -32;
					}
					if (linkType == 0)
					{
						if (fiD32 != null)
						{
							fiTarget = fiD32;
							fiD32.CopyTo(target, true);
							linkType = 32;
						}
						else if (fi32 != null)
						{
							fiTarget = fi32;
							fi32.CopyTo(target, true);
							linkType = -32;
						}
					}
				}

				// This is the first native call here, so it is where a variant that cannot load
				// fails.
				try
				{
					solverVersion = SytatorGetSolverVersion();
					if (gVersion != solverVersion)
					{
						MessageBox.Show(
							"Sytator.Net.Dllのバージョン（" + gVersion + "）とMol.C++.Dllのバージョン（" + solverVersion
							+ "）が一致しません。不正な計算や異常終了する可能性があります。",
							"バージョンの不一致"
						);
					}
				}
				catch
				{
					// If the preferred variant failed to load and a plain one exists, the plain
					// one is copied over the target and tried instead.
					if (linkType > 0)
					{
						if (bits == 64 && fi64 != null)
						{
							fiTarget = fi64;
							fi64.CopyTo(target, true);
							linkType = -64;
						}
						if (bits == 32 && fi32 != null)
						{
							fiTarget = fi32;
							fi32.CopyTo(target, true);
							linkType = -32;
						}
					}
					// A second failure escapes to the outer catch, which reports it. solverVersion
					// then keeps -1 and fails the final check.
					solverVersion = SytatorGetSolverVersion();
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Solver の DLL チェックでエラーが発生しました（" + e.Message + "）");
			}
			// Any mismatch, including -1 after an error, shows a dialog and returns false.
			if (solverVersion != gVersion)
			{
				MessageBox.Show(
					"Solver DLL のバージョン(" + solverVersion + ")と Sytator (" + gVersion
					+ ") が一致しません。不正な計算や異常終了する可能性があります。",
					"バージョンの不一致"
				);
				return false;
			}
			return true;
		}
		//----------------------------------------------
		// Sytator:バージョン
		//----------------------------------------------
		public static String GetVersionString()
		{
			// Builds "1.0.0.1.1.#" plus the solver version text, a ':' and the text from
			// GetMklVersion. If a native call throws, the exception message is returned in place
			// of the version.
			StringBuilder sb = new StringBuilder();
			byte[] t = new byte[1000];
			CheckSolver();
			for (int i = 0; i < gVersions.Length; i++)
			{
				sb.Append(gVersions[i] + ".");
			}

			try
			{
				// The native side fills the 1000-byte buffer and returns the byte count. Only that
				// many bytes are decoded as ASCII.
				int n = GetMklVersion(t, 1000);
				string s = System.Text.Encoding.ASCII.GetString(t, 0, n);
				return sb.ToString()
					+ "#" + GetSytatorSolverVersion()
					+ ":" + s
					;
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}
		/// <summary>
		/// Turns the packed native version into dotted digits, least significant first. 10011
		/// becomes "1.0.0.1.1.". Zero or a negative value gives an empty string.
		/// </summary>
		public static String GetSytatorSolverVersion()
		{
			int ver = SytatorGetSolverVersion();
			String s = "";
			while (ver > 0) {
				s = (ver % 10) + "." + s;
				ver /= 10;
			}
			string x = "";
			// Side effect: this is where m_SolverType gets its value. The bit count is taken from
			// the absolute value, so -32 reads "32 bits dynamic link".
			m_SolverType = SytatorGetSolverPlatform();
			if (m_SolverType > 0)
			{
				x = m_SolverType + " bits static link";
			}
			else
			{
				x = -m_SolverType + " bits dynamic link";
			}
			return s + "(" + x + ")";
		}

		//----------------------------------------------
		// Sytator:ソルバーDLL共通共通
		//----------------------------------------------
		[DllImport("Sytator.C++.dll")]
		internal static extern long SytatorVectorAlloc(int n, SYTATOR_TYPE f);
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorVectorFree(Int64 p);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int64 SytatorMatrixAlloc(int rows, int columns, int ku, int kl, SYTATOR_TYPE type);
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorMatrixFree(long p);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int64 SytatorLuSolverAlloc(int f);
		[DllImport("Sytator.C++.dll")]
		internal static extern void SytatorLuSolverFree(Int64 p);
		[DllImport("Sytator.C++.dll")]
		internal static extern int GetMklVersion(byte[] st, int len);
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGetGError();
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorVecVecEq(Int64 a, Int64 b, double eps);
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorMatMatEq(Int64 a, Int64 b, double eps);
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGetType(Int64 p);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int64 SytatorMatrixDenseBandExtend(Int64 p);
		[DllImport("Sytator.C++.dll")]
		internal static extern void SytatorSetEps(double v);


		/// <summary>
		/// Native object handle. 0 means not allocated, or released by Dispose.
		/// </summary>
		internal Int64 m_gmsl = 0;
		internal SYTATOR_TYPE m_type;
		internal USER_TYPE m_user_type;
		public USER_TYPE UserType { get { return m_user_type; } set { m_user_type = value; } }
		public long SytatorHandle { get { return m_gmsl; } }
		public object Tag;
		public static INDEX_BASE IndexBase { get { return g_index_base; } set { g_index_base = value; } }
		/// <summary>
		/// Queried from the native object on every read and cached in m_type. A missing handle
		/// returns 0 without a native call.
		/// </summary>
		public SYTATOR_TYPE SytatorType { get {
				if (m_gmsl == 0)
				{
					return 0;
				}
				m_type = (SYTATOR_TYPE)SytatorGetType(m_gmsl);
				return m_type;
			} }
		//----------------------------------------------
		// Sytator:ダイアログ
		//----------------------------------------------
		public static void Dialog()
		{
			// InitSystem runs first so the gCfg entries shown below exist.
			InitSystem();
			String s = " Sytator (Math Object Library)  for .Net は以下の環境で動作しています。"
				+ "\n"
				 + "\n  OS = " + gCfg["Environment", "OS"] + "-bit"
				+ "\n  Application = " + gCfg["Environment", "Application"] + "-bit"
				+ "\n  Processors = " + gCfg["Processors", "Count"]
				+ "\n  User = " + gCfg["User", "Name"]
				+ "\n  Serial = " + gCfg["User", "Serial"]
				+ "\n  Licensed = " + gCfg["User", "Licensed"]
				+ "\n  Sytator.Net = " + gCfg["Versions", "Sytator.Net"]
				+ "\n  Solver = " + gCfg["Versions", "Sytator.C++"]
			+ "\n"
			+ "\nCopyright © 2012 Sample Author. All rights reserved. Mail to: sytator@sample.example"
			+ "\n Web    : http://www.sample.example";

			MessageBox.Show(s, "Sytator (Math Object Library) for .Net の情報");
		}
		//----------------------------------------------
		// Sytator:コンストラクタ
		//----------------------------------------------
		public _Sytator()
		{
			// Every construction runs the one-time setup and the licence check before any subclass
			// allocates memory.
			InitSystem();
			CheckLicense();

			// BigDecimal instances decrement the message counter, but only when it is above 1.
			if (this is BigDecimal) {
				if (gMessaged > 1) {
					gMessaged--;
				}
			}
		}
		/// <summary>
		/// Only clears the handle. After this SytatorType returns 0 and SytatorAllocMemory accepts
		/// a new allocation.
		/// </summary>
		public virtual void Dispose() {
			m_gmsl = 0;
		}

		//----------------------------------------------
		// Sytator:staticメソッド
		//----------------------------------------------
		internal static void ChDiv(double v) {
			// Only an exact zero is rejected. Values that are merely tiny pass.
			if (v == 0) {
				MException.Throw("ゼロの割り算が発生しました。");
			}
		}
		public static int[] Version { get { return gVersions; } }

		//----------------------------------------------
		// Sytator:その他
		//----------------------------------------------
		private static double m_EPS = 1.0E-13;
		/// <summary>
		/// Negative values are ignored. An accepted value is also pushed to the native library so
		/// native comparisons use the same tolerance.
		/// </summary>
		public static double EPS { get { return m_EPS; } set { if (value >= 0) { m_EPS = value; SytatorSetEps(m_EPS); } } }

		//----------------------------------------------
		// Sytator:メンバー関数
		//----------------------------------------------
		internal void SytatorAllocMemory(int size, int rows, int cols, int kl, int ku, SYTATOR_TYPE t) {
			// A handle can be allocated once per object. A second call raises an error naming the
			// type.
			if (m_gmsl != 0)
			{
				MException.Throw("Sytator オブジェクトは再初期化できません：[" + t + "]");
			}
			// Each test needs all bits of the family value. A dense double vector is
			// 0x1100|0x110|0x2 = 0x1112 and passes the vector test. The native matrix call takes
			// ku before kl.
			if ((t & SYTATOR_TYPE.TYPE_VECTOR) == SYTATOR_TYPE.TYPE_VECTOR) {
				m_gmsl = SytatorVectorAlloc(size, t);
			}
			else if ((t & SYTATOR_TYPE.TYPE_MATRIX) == SYTATOR_TYPE.TYPE_MATRIX) {
				m_gmsl = SytatorMatrixAlloc(rows, cols, ku, kl, t);
			}
			else if ((t & SYTATOR_TYPE.TYPE_LU_SOLVER) == SYTATOR_TYPE.TYPE_LU_SOLVER)
			{
				m_gmsl = SytatorLuSolverAlloc((int)t);
			}
			// Also reached when the type matches no family, because the handle then stays 0. The
			// message shows the type in hex.
			if (m_gmsl == 0) {
				MException.Throw("Sytator オブジェクトの作成に失敗しました（メモリー不足です）：[" + t.ToString("X") + "]");
			}
		}
		//----------------------------------------------
		// スタティックな比較メソッド
		//----------------------------------------------
		public static bool EQ(_Vector a, _Vector b) {
			// The overloads without a tolerance use the current global EPS.
			return EQ(a, b, EPS);
		}
		public static bool EQ(_Vector a, _Vector b, double eps) {
			if (eps < 0) {
				eps = 0;
			}
			// Comparison is done natively, and a return of 0 means equal. A negative tolerance is
			// clamped to 0 first.
			int n = SytatorVecVecEq(a.m_gmsl, b.m_gmsl, eps);
			return n == 0;
		}
		public static bool EQ(_Matrix a, _Matrix b) {
			return EQ(a, b, EPS);
		}
		public static bool EQ(_Matrix a, _Matrix b, double eps) {
			if (eps < 0) {
				eps = 0;
			}
			int n = SytatorMatMatEq(a.m_gmsl, b.m_gmsl, eps);
			return n == 0;
		}
		public static bool EQ(double a, double b) {
			return EQ(a, b, EPS);
		}
		public static bool EQ(double a, double b, double eps) {
			if (eps < 0) {
				eps = 0;
			}
			// Values that are both within eps of zero count as equal. This also avoids dividing 0
			// by 0 below.
			if (Math.Abs(a) <= eps && Math.Abs(b) <= eps) {
				return true;
			}
			// Relative test: 1 and 1+1e-13 give about 5e-14, which is equal at eps 1e-13, while 0
			// and 1 give 1. NaN makes the comparison false.
			return (((Math.Abs(a - b) / (Math.Abs(a) + Math.Abs(b))) <= eps));
		}
		public static bool EQ(Complex a, Complex b) {
			return EQ(a, b, EPS);
		}
		/// <summary>
		/// Real and imaginary parts are each compared with the relative rule above.
		/// </summary>
		public static bool EQ(Complex a, Complex b, double eps) {
			return (EQ(a.Real, b.Real, eps) && EQ(a.Imaginary, b.Imaginary, eps));
		}
		public static bool EQ(Complex a, double b) {
			return EQ(a, b, EPS);
		}
		public static bool EQ(Complex a, double b, double eps) {
			// The imaginary part must be within eps in absolute terms, with a negative eps treated
			// as 0. The real part is then compared relatively.
			if (Math.Abs(a.Imaginary) > Math.Max(eps, 0)) {
				return false;
			}
			return EQ(a.Real, b, eps);
		}
		//----------------------------------------------
		// Dllの関数へのポインタＩＤを得る
		//----------------------------------------------
		internal static Int64 GetPTR(_Sytator obj) {
			// A null object maps to handle 0, so callers can pass optional operands straight to
			// native calls.
			if (obj == null) {
				return 0;
			}
			return obj.m_gmsl;
		}
		//----------------------------------------------
		// エラーメッセージ取得
		//----------------------------------------------
		internal static String GetErMsg(int i) {
			// Codes -1 through -9 have fixed messages. Any other code is reported as "エラーコード="
			// followed by the number.
			switch (i)
			{
				case ERROR_ZERO_ENTRY: return "疎な配列の有効未登録領域";
				case ERROR_NULL_PTR: return "無効なオブジェクト";
				case ERROR_BAD_INDEX: return "配列のインデックスが範囲外です";
				case ERROR_BAD_SIZE: return "演算時の配列サイズが矛盾しています";
				case ERROR_ZERO_DIVISION: return "ゼロで割り算を実行しようとしました";
				case ERROR_UNDEFINED_OPERATION: return "未定義の演算です";
				case ERROR_BAD_VECTOR: return "ベクトルが正しくありません";
				case ERROR_BAD_MATRIX: return "行列が正しくありません";
				case ERROR_MEMORY_OVER: return "メモリーが不足しています";
			}
			return "エラーコード=" + i;
		}

		internal static INDEX_BASE g_index_base = INDEX_BASE.ONE;
		/// <summary>
		/// With base ONE the index is returned unchanged. With base ZERO it is reduced by one, so 5
		/// becomes 4.
		/// </summary>
		internal static int FromFortranIndex(int i) {
			if (g_index_base == INDEX_BASE.ONE) {
				return i;
			}
			return i - 1;
		}
		//----------------------------------------------
		// RESULT_LONG:結果と状態。
		//----------------------------------------------
		internal struct RESULT_LONG {
			/// <summary>
			/// Pairs a native result value with its status code.
			/// </summary>
			public Int64 result;
			public int status;
		}
		//----------------------------------------------
		// RESULT_DOUBLE:結果と状態。
		//----------------------------------------------
		internal struct RESULT_DOUBLE {
			public Double result;
			public int status;
		}
		//----------------------------------------------
		// RESULT_COMPLEX:結果と状態。
		//----------------------------------------------
		internal struct RESULT_COMPLEX {
			public Complex result;
			public int status;
		}
		//----------------------------------------------
		// Cエラー
		//----------------------------------------------
		internal static int C(int e, String t) {
			// Returns codes of -1 and above unchanged. Lower codes go to MException.Throw with the
			// context text t and the mapped message: C(-5, "x") reports the zero-division text for
			// "x".
			if (e >= -1)
			{
				return e;
			}
			String s = "[" + t + "] でエラーが発生しました[" + GetErMsg(e) + "]";
			MException.Throw(s);
			return e;
		}

        internal static object g_lockObj = new object();

		//----------------------------------------------
		// Sytator:enum
		//----------------------------------------------
		public enum SYTATOR_TYPE {
			/// <summary>
			/// Bit flags. Composite values below OR element kind, storage layout and shape
			/// together. Family tests such as SytatorAllocMemory's require every bit of the family
			/// value.
			/// </summary>
			TYPE_INT = (int)1,
			TYPE_DOUBLE = (int)2,
			TYPE_COMPLEX = (int)4,
			TYPE_BIG_DECIMAL = (int)8,
			TYPE_ARRAY = (int)256,
			TYPE_ARRAY_DENSE = (int)272,
			TYPE_ARRAY_SPARSE = (int)288,

			TYPE_VECTOR = (int)4352,

			TYPE_MATRIX = (int)16777472,
			TYPE_MATRIX_GENERAL = (int)16843008,
			TYPE_MATRIX_UPPER_TRIANGLE = (int)16908544,
			TYPE_MATRIX_LOWER_TRIANGLE = (int)17039616,
			TYPE_MATRIX_SYMMETRIC = (int)17301760,
			TYPE_MATRIX_HERMITE = (int)17826048,
			TYPE_MATRIX_BAND = (int)18874624,

			TYPE_MATRIX_SEMI_POSITIVE = (int)272629760,
			TYPE_MATRIX_SEMI_NEGATIVE = (int)276824064,
			TYPE_MATRIX_POSITIVE = (int)301989888,
			TYPE_MATRIX_NEGATIVE = (int)335544320,
			TYPE_MATRIX_INDEFINITE = (int)402653184,

			TYPE_EXTENDED = (int)536870912,

			TYPE_LU_SOLVER = (int)1073807360,

	        TYPE_LLS_SOLVER = (int)1073872896,

	        TYPE_SVD_SOLVER = (int)1074003968,

	        TYPE_EGV_SOLVER = (int)1074266112,

	        TYPE_DF = (int)1074790400,

	        TYPE_FFT = (int)1075838976,

	        TYPE_BRNG = (int)1077936128,

	        TYPE_VSL = (int)1082130432,

	        TYPE_NONLIN_EQ = (int)1090519040,

	        TYPE_LIGHT_DB = (int)1107296256,

			TYPE_OBJECT = (int)0x40000000,
			/// <summary>
			/// TYPE_DENSE_VECTOR_INT is 0x1100 | 0x110 | 0x1 = 0x1111. The sparse and complex
			/// variants vary only the layout and element bits.
			/// </summary>
			TYPE_DENSE_VECTOR_INT = TYPE_VECTOR | TYPE_ARRAY_DENSE | TYPE_INT,
			TYPE_DENSE_VECTOR_DOUBLE = TYPE_VECTOR | TYPE_ARRAY_DENSE | TYPE_DOUBLE,
			VDC = TYPE_VECTOR | TYPE_ARRAY_DENSE | TYPE_COMPLEX,
			VSD = TYPE_VECTOR | TYPE_ARRAY_SPARSE | TYPE_DOUBLE,
			VSC = TYPE_VECTOR | TYPE_ARRAY_SPARSE | TYPE_COMPLEX,
			TYPE_ARRAY_COMPLEX = TYPE_ARRAY | TYPE_COMPLEX,
			TYPE_ARRAY_BAND = TYPE_ARRAY | 0x40,
			/// <summary>
			/// These are aliases with the same numeric values as the names they copy, so they
			/// compare equal.
			/// </summary>
			TYPE_MATRIX_UPPERTRIANGLE = TYPE_MATRIX_UPPER_TRIANGLE,
			TYPE_MATRIX_TRIANGLE_UP = TYPE_MATRIX_UPPER_TRIANGLE,
			TYPE_MATRIX_LOWERTRIANGLE = TYPE_MATRIX_LOWER_TRIANGLE,
			TYPE_MATRIX_TRIANGLE_LOW = TYPE_MATRIX_LOWER_TRIANGLE,
			TYPE_MATRIX_TRIANGLE_SYM = TYPE_MATRIX_SYMMETRIC,
			FFSPARSE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_GENERAL | TYPE_DOUBLE,
			FCSPARSE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_GENERAL | TYPE_COMPLEX,
			TFSPARSE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_UPPER_TRIANGLE | TYPE_DOUBLE,
			TCSPARSE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_UPPER_TRIANGLE | TYPE_COMPLEX,
			TLSPARSE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_LOWER_TRIANGLE | TYPE_DOUBLE,
			TLCSPARSE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_LOWER_TRIANGLE | TYPE_COMPLEX,
			TYPE_MATIRX_SPARSE_SYMMETRIC_DOUBLE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_SYMMETRIC | TYPE_DOUBLE,
			TYPE_MATIRX_SPARSE_SYMMETRIC_DCOMPLE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_SYMMETRIC | TYPE_COMPLEX,
			TYPE_MATIRX_SPARSE_HERMITE = TYPE_ARRAY_SPARSE | TYPE_MATRIX_HERMITE | TYPE_COMPLEX,
			DATA_FITTING = TYPE_DF,
			DATA_FITTING_N = TYPE_DF | TYPE_ARRAY_DENSE,
			}

		public enum SYTATOR_DOMAIN { DOMAIN_COMPLEX = 32, DOMAIN_REAL = 33 }
		//----------------------------------------------
		// USER_TYPE
		//----------------------------------------------
		public enum USER_TYPE {
			/// <summary>
			/// Each value equals the SYTATOR_TYPE matrix flag of the same name, so casts between
			/// the two enums keep their meaning.
			/// </summary>
			USER_MATRIX_GENERAL = (int)(16843008),
			USER_MATRIX_UPPER_TRIANGLE = (int)(16908544),
			USER_MATRIX_LOWER_TRIANGLE = (int)(17039616),
			USER_MATRIX_SYMMETRIC = (int)(17301760),
			USER_MATRIX_HERMITE = (int)(17826048),
			USER_MATRIX_BAND = (int)(18874624),
			USER_MATRIX_SEMI_POSITIVE = (int)(272629760),
			USER_MATRIX_SEMI_NEGATIVE = (int)(276824064),
			USER_MATRIX_POSITIVE = (int)(301989888),
			USER_MATRIX_NEGATIVE = (int)(335544320),
			USER_MATRIX_INDEFINITE = (int)(402653184),
		}
		public enum MATRIX_OPERATION { AS_IS = 1, TRANSPOSE = 2, CONJUGATE_TRANSPOSE = 3 }
		/// <summary>
		/// Selects how FromFortranIndex adjusts indices. The default stored in g_index_base is ONE.
		/// </summary>
		public enum INDEX_BASE { ZERO = 0, ONE = 1 }
	}
}
