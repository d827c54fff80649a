/*
 * Reads and writes objects as line-oriented text. A serialized block is framed by Begin and End
 * lines. Between them, a mode line chooses the caller's string converter, the object's own
 * ISolralixSerializable methods, or XmlSerializer. Records are tab-separated lines holding a key,
 * counts and values, closed by a ';' field and a running record number from WriteEOR. Every reader
 * goes through ReadLine, which skips blank lines and lines starting with //, ; or #, and keeps the
 * raw line in LastRecord for error messages. RecordCounter and LastRecord are static and shared by
 * all callers, and the Parse helpers turn the ToString text of numbers, GDI+ types, enums and
 * types back into values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace SolralixSerializer
{
	/// <summary>
	/// Every failure inside Serialize and Deserialize reaches their caller as this type, because
	/// both wrap whatever they catch in a new DIOException.
	/// </summary>
	public class DIOException : Exception
	{
		public DIOException(string st) : base(st)
		{
		}
		/// <summary>
		/// Throw raises the exception from a plain statement, so methods that call it still need a
		/// return after the call to satisfy the language.
		/// </summary>
		public static void Throw(string st)
		{
			throw new DIOException(st);
		}
	}
	//=============================================================================
	// SerializeLib.Core : Base
	//=============================================================================
	public static class DIO
	{
		/// <summary>
		/// ReadLine skips any line whose trimmed text starts with this character, and EOR puts it
		/// in the closing fields of each record.
		/// </summary>
		internal const string EOR_CHAR = ";";
		/// <summary>
		/// Version returns this array itself, so writing into the result changes it for every later
		/// caller.
		/// </summary>
		static readonly int[] gVersions = { 1, 0, 0, 0, 0 };
		public static int[] Version { get { return gVersions; } }
		/// <summary>
		/// Writes one block: a Begin line with the key and the current time, a mode line, the
		/// payload and an End line. A converter takes priority even when obj implements
		/// ISolralixSerializable. Any exception, including one from the converter or from the
		/// object's Save methods, is rethrown with the RESULT.ERROR_ILLEGAL_OBJECT prefix, and the
		/// End line is then not written.
		/// </summary>
		public static void Serialize(string key, TextWriter sw, object obj, ConvertToString converter)
		{
			try
			{
				// Restarts the numbers that WriteEOR appends, so the first record of each block is
				// numbered 1.
				RecordCounter = 0;
				// Deserialize recovers the key by splitting this line at '(' and ')', so a key
				// containing either character does not match when read back.
				sw.WriteLine("Begin: Serialize(" + key + ")---" + DateTime.Now);
				if (converter != null)
				{
					sw.WriteLine("ConvertToString:");
					// The reader takes back exactly one non-skipped line after the mode line, so
					// the converted text has to fit on a single line.
					sw.WriteLine(converter(obj));
				}
				else if (obj is ISolralixSerializable)
				{
					sw.WriteLine("ISolralixSerializable:");
					// Writes 'Object:' plus the assembly-qualified type name; Deserialize creates
					// the instance from this line, then the object restores its own state.
					sw.WriteLine(ObjectToString(obj));
					((ISolralixSerializable)obj).Save(obj, sw);
					((ISolralixSerializable)obj).SaveContents(obj, sw);
				}
				else
				{
					sw.WriteLine("XmlSerializer:");
					// Writes a key-and-type header line followed by the whole XML on one line.
					WriteXmlRecord(sw, key, obj);
				}
				sw.WriteLine("End: Serialize(" + key + " )---" + DateTime.Now);
			}
			catch (Exception ex)
			{
				DIOException.Throw("RESULT.ERROR_ILLEGAL_OBJECT:" + ex.Message);
			}
		}
		public delegate T ConvertFromString<T>(string st);
		/// <summary>
		/// Reverses Serialize: it checks that the Begin line names key, dispatches on the mode
		/// line, then consumes the End line without checking it. Converter mode without a
		/// converter, or an ISolralixSerializable line naming a type that cannot be created or does
		/// not implement the interface, raises DIOException. A mode line matching none of the three
		/// leaves obj null, and that null is returned.
		/// </summary>
		public static object Deserialize(string key, TextReader sr, ConvertFromString<object> converter)
		{
			try
			{
				RecordCounter = 0;
				string st = ReadLine(sr);
				// Example: 'Begin: Serialize(cfg)---<time>' splits into 'Begin: Serialize' and
				// 'cfg)---<time>', and the split at ')' below leaves 'cfg'.
				string[] sa = st.Split(new char[] { '(' });
				if (sa.Length == 2 && sa[0] == "Begin: Serialize")
				{
					sa = sa[1].Split(new char[] { ')' });
					if (sa[0] == key)
					{
						st = ReadLine(sr);
						object obj = null;
						bool ok = true;
						if (st == "ConvertToString:")
						{
							if (converter != null)
							{
								obj = converter(ReadLine(sr));
							}
							else
							{
								ok = false;
							}
						}
						else if (st == "ISolralixSerializable:")
						{
							// Activator.CreateInstance builds the object before Restore fills it,
							// so the type needs a parameterless constructor; Restore and
							// RestoreContents then read in the same order that Save and
							// SaveContents wrote.
							obj = CreateSolralixSerializable(ReadLine(sr));
							if (obj != null && obj is ISolralixSerializable)
							{
								((ISolralixSerializable)obj).Restore(obj, sr);
								((ISolralixSerializable)obj).RestoreContents(obj, sr);
							}
							else
							{
								ok = false;
							}
						}
						else if (st == "XmlSerializer:")
						{
							obj = ReadXmlRecord(sr, key, null);
						}
						if (ok)
						{
							// Consumes the End line so the reader stops just past this block; its
							// content is not compared with anything.
							ReadLine(sr);
							return obj;
						}
					}
				}
				// Reached when the Begin line or the key does not match. The catch below wraps
				// this message too, so it arrives with the RESULT.ERROR_ILLEGAL_OBJECT prefix.
				DIOException.Throw("Deserialize(" + key + ")が失敗しました[" + st + "]。");
			}
			catch (Exception ex)
			{
				DIOException.Throw("RESULT.ERROR_ILLEGAL_OBJECT:" + ex.Message);
			}
			return null;
		}
		//-----------------------------------------------------------------------------
		public static string DoubleMaxString { get { return m_DoubleMaxString; } }
		/// <summary>
		/// The extreme values are cached as text so that each parser maps exactly this string back
		/// to the extreme by string comparison. The match is exact, so only text formatted the same
		/// way is caught here, and anything else goes to the normal Parse call.
		/// </summary>
		static readonly string m_DoubleMaxString = double.MaxValue.ToString();
		public static string DoubleMinString { get { return m_DoubleMinString; } }
		static readonly string m_DoubleMinString = double.MinValue.ToString();
		public static string FloatMaxString { get { return m_FloatMaxString; } }
		static readonly string m_FloatMaxString = float.MaxValue.ToString();
		public static string FloatMinString { get { return m_FloatMinString; } }
		static readonly string m_FloatMinString = float.MinValue.ToString();
		public static string IntMinString { get { return m_IntMinString; } }
		static readonly string m_IntMinString = int.MinValue.ToString();
		public static string IntMaxString { get { return m_IntMaxString; } }
		static readonly string m_IntMaxString = int.MaxValue.ToString();
		public static string UIntMinString { get { return m_UIntMinString; } }
		static readonly string m_UIntMinString = uint.MinValue.ToString();
		public static string UIntMaxString { get { return m_UIntMaxString; } }
		static readonly string m_UIntMaxString = uint.MaxValue.ToString();
	
		/// <summary>
		/// Holds the latest trimmed line read by ReadLine, or null at end of input, and is appended
		/// to the record readers' error messages.
		/// </summary>
		public static string LastRecord = "";
		/// <summary>
		/// Reset by Serialize and Deserialize and incremented by WriteEOR; the readers never check
		/// the number.
		/// </summary>
		public static int RecordCounter = 0;
		/// <summary>
		/// Each record ends with a tab, ';', a tab and the record number. The record readers count
		/// these two trailing fields when they check element counts.
		/// </summary>
		public static string EOR = "\t" + EOR_CHAR;
		//Stringやobjectの区切り字
		internal static string STR_SEPARATER = "/";
		internal static char[] OBJ_SEPARATER = STR_SEPARATER.ToCharArray();
		internal static void WriteEOR(TextWriter tw)
		{
			// Pre-increment makes the first record number 1; a full line looks like
			// Size<TAB>2<TAB>10<TAB>20<TAB>;<TAB>1.
			tw.WriteLine(EOR + "\t" + ++RecordCounter);
		}
		//Skip blanc and comment lines
		public static string ReadLine(TextReader sr)
		{
			do
			{
				try
				{
					LastRecord = sr.ReadLine();
				}
				catch
				{
					LastRecord = null;
				}
				if (LastRecord == null)
				{
					DIOException.Throw("ReadLine()で EOF になりました。");
				}
				LastRecord = LastRecord.Trim();
			} while (LastRecord == "" || LastRecord.StartsWith("//") || LastRecord.StartsWith(EOR_CHAR) || LastRecord.StartsWith("#"));
			return LastRecord;
		}
		//-----------------------------------------------------------------------------
		public static Point ParsePoint(string st)
		{
			// Expects Point.ToString text such as '{X=3,Y=4}': the braces are cut off, each part
			// is split at '=' and the text after it parsed, giving (3, 4).
			st = st.Substring(1, st.Length - 2);
			string[] stPoint = st.Split(',');
			int x = ParseInt(stPoint[0].Split('=')[1]);
			int y = ParseInt(stPoint[1].Split('=')[1]);
			return new Point(x, y);
		}
		public static PointF ParsePointF(string st)
		{
			st = st.Substring(1, st.Length - 2);
			string[] stPoint = st.Split(',');
			float x = ParseFloat(stPoint[0].Split('=')[1]);
			float y = ParseFloat(stPoint[1].Split('=')[1]);
			return new PointF(x, y);
		}
		//-----------------------------------------------------------------------------
		public static Size ParseSize(string st)
		{
			// For Size.ToString text such as '{Width=5, Height=6}', the space after the comma
			// falls before '=', so the value parts are still '5' and '6'.
			st = st.Substring(1, st.Length - 2);
			string[] ss = st.Split(',');
			int x = ParseInt(ss[0].Split('=')[1]);
			int y = ParseInt(ss[1].Split('=')[1]);
			return new Size(x, y);
		}
		public static SizeF ParseSizeF(string st)
		{
			st = st.Substring(1, st.Length - 2);
			string[] ss = st.Split(',');
			float x = ParseFloat(ss[0].Split('=')[1]);
			float y = ParseFloat(ss[1].Split('=')[1]);
			return new SizeF(x, y);
		}
		//-----------------------------------------------------------------------------
		public static Rectangle ParseRectangle(string st)
		{
			// Takes four fields in order; the third and fourth are passed as Rectangle's width and
			// height, matching Rectangle.ToString text '{X=..,Y=..,Width=..,Height=..}'.
			st = st.Substring(1, st.Length - 2);
			string[] ss = st.Split(',');
			int x1 = ParseInt(ss[0].Split('=')[1]);
			int y1 = ParseInt(ss[1].Split('=')[1]);
			int x2 = ParseInt(ss[2].Split('=')[1]);
			int y2 = ParseInt(ss[3].Split('=')[1]);
			return new Rectangle(x1, y1, x2, y2);
		}
		public static RectangleF ParseRectangleF(string st)
		{
			st = st.Substring(1, st.Length - 2);
			string[] ss = st.Split(',');
			float x1 = ParseFloat(ss[0].Split('=')[1]);
			float y1 = ParseFloat(ss[1].Split('=')[1]);
			float x2 = ParseFloat(ss[2].Split('=')[1]);
			float y2 = ParseFloat(ss[3].Split('=')[1]);
			return new RectangleF(x1, y1, x2, y2);
		}
		//-----------------------------------------------------------------------------
		// Format:Color [Red]
		// Format:Color [A=0,R=0,G=0,B=0]
		public static Color ParseColor(string st)
		{
			// Example 'Color [A=255, R=10, G=20, B=30]': the text between the brackets splits into
			// four parts, and each value after '=' goes to FromArgb. 'Color [Red]' has no comma
			// and goes to Color.FromName.
			string[] sa;
			string st0;
			sa = st.Split('[');
			sa = sa[1].Split(']');
			st0 = sa[0];
			sa = st0.Split(',');
			if (sa.Length <= 1) { return Color.FromName(st0); }
			int A, R, G, B;
			A = ParseInt(sa[0].Split('=')[1]);
			R = ParseInt(sa[1].Split('=')[1]);
			G = ParseInt(sa[2].Split('=')[1]);
			B = ParseInt(sa[3].Split('=')[1]);
			return Color.FromArgb(A, R, G, B);
		}
		//-----------------------------------------------------------------------------
		// String
		public static string ParseString(string st)
		{
			// Maps null to an empty string; any other text is returned unchanged.
			if (st == null) { return ""; }
			return st;
		}
		//-----------------------------------------------------------------------------
		public static int ParseInt(string st)
		{
			// Null or empty text reads as 0, so an empty field written for a null element comes
			// back as zero.
			if (st == null || st == "") { return 0; }
			if (st == IntMaxString) { return int.MaxValue; }
			if (st == IntMinString) { return int.MinValue; }
			return int.Parse(st);
		}
		public static bool TryParseInt(string st, out int v)
		{
			// Unlike int.TryParse, this counts null or empty text as success with 0.
			if (st == null || st == "") { v = 0; return true; }
			if (st == IntMaxString) { v = int.MaxValue; return true; }
			if (st == IntMinString) { v = int.MinValue; return true; }
			return int.TryParse(st, out v);
		}

		public static uint ParseUInt(string st)
		{
			// Same rules as ParseInt: empty reads as 0, the cached extremes map back directly, and
			// other text goes to uint.Parse.
			if (st == null || st == "") { return 0; }
			if (st == UIntMaxString) { return uint.MaxValue; }
			if (st == UIntMinString) { return uint.MinValue; }
			return uint.Parse(st);
		}
		public static bool TryParseUInt(string st, out uint v)
		{
			if (st == null || st == "") { v = 0; return true; }
			if (st == UIntMaxString) { v = uint.MaxValue; return true; }
			if (st == UIntMinString) { v = uint.MinValue; return true; }
			return uint.TryParse(st, out v);
		}
		//-----------------------------------------------------------------------------
		public static float ParseFloat(string st)
		{
			if (st == null || st == "") { return 0; }
			if (st == FloatMaxString) { return float.MaxValue; }
			if (st == FloatMinString) { return float.MinValue; }
			return float.Parse(st);
		}
		public static bool TryParseFloat(string st, out float v)
		{
			// Set before the checks, so the empty case also leaves v at 0.
			v = 0;
			if (st == null || st == "") { return true; }
			if (st == FloatMaxString) { v = float.MaxValue; return true; }
			if (st == FloatMinString) { v = float.MinValue; return true; }
			return float.TryParse(st, out v);
		}
		//-----------------------------------------------------------------------------
		public static double ParseDouble(string st)
		{
			if (st == null || st == "") { return 0; }
			if (st == DoubleMaxString) { return double.MaxValue; }
			if (st == DoubleMinString) { return double.MinValue; }
			return double.Parse(st);
		}
		public static bool TryParseDouble(string st, out double v)
		{
			v = 0;
			if (st == null || st == "") { return true; }
			if (st == DoubleMaxString) { v = double.MaxValue; return true; }
			if (st == DoubleMinString) { v = double.MinValue; return true; }
			return double.TryParse(st, out v);
		}
		//-----------------------------------------------------------------------------
		// bool
		public static bool ParseBool(string st)
		{
			// bool.Parse accepts the 'True' and 'False' that bool.ToString writes, ignoring case,
			// and throws on anything else.
			return bool.Parse(st);
		}
		public static bool TryParseBool(string st, out bool v)
		{
			return bool.TryParse(st, out v);
		}
		//-----------------------------------------------------------------------------
		// DateTime
		public static DateTime ParseDateTime(string st)
		{
			// Parsing follows the current culture's date formats.
			return DateTime.Parse(st);
		}
		public static bool TryParseDateTime(string st, out DateTime v)
		{
			return DateTime.TryParse(st, out v);
		}
		//-----------------------------------------------------------------------------
		// Enum
		public static T ParseEnum<T>(string st)
		{
			// Enum.Parse accepts a member name or a numeric string; this overload matches names
			// case-sensitively.
			return (T)Enum.Parse(typeof(T), st);
		}
		public static bool TryParseEnum<T>(string st, out T v)
		{
			// Any exception from Enum.Parse, including one for null text, gives false with v left
			// at its default.
			v = default(T);
			try
			{
				v = (T)Enum.Parse(typeof(T), st);
			}
			catch
			{
				return false;
			}
			return true;
		}
		//-----------------------------------------------------------------------------
		// Type
		// Format:Pen      Pen{Color[Red],3.0,Solid} or Pen{Color [A=0,R=0,G=0,B=0],3,0}
		// Format:Brush    SolidBrush{Color[Red]} or HatchBrush{HatchStyle,Color,Color[Color[A=0,R=0,G=0,B=0]}
		// Format:Font     Font{Name,Size,Style,Unit,GdiCharSet,GdiVerticalFont}
		//-----------------------------------------------------------------------------
		// object
		public static string ObjectToString(object obj)
		{
			// Pen, Brush and Font get their own prefixes. Any other object is written only as its
			// type, so ParseObject later creates a fresh instance rather than restoring its state.
			if (obj == null) { return ""; }
			if (obj is Pen) { return "GDI+Pen:" + PenToString((Pen)obj); }
			if (obj is Brush) { return "GDI+Brush:" + BrushToString((Brush)obj); }
			if (obj is Font) { return "GDI+Font:" + FontToString((Font)obj); }
			Type t = obj.GetType();
			return "Object:" + TypeToString(t);
		}
		public static ISolralixSerializable ParseSolralixSerializable(string st)
		{
			return (ISolralixSerializable)CreateSolralixSerializable(st);
		}
		private static object CreateSolralixSerializable(string st)
		{
			// Returns null unless the text is 'Object:' followed by a loadable name of a type that
			// implements ISolralixSerializable. The 7 below is the length of 'Object:'.
			if (st == null) { return null; }
			st = st.Trim();
			if (!st.StartsWith("Object:")) { return null; }
			Type t = ParseType(st.Substring(7));
			if (t == null || !typeof(ISolralixSerializable).IsAssignableFrom(t)) { return null; }
			return Activator.CreateInstance(t);
		}
		public static object ParseObject(string st)
		{
			object obj = null;
			if (st == null || st.Trim() == "") { return null; }
			st = st.Trim();
			// The Substring offsets 8, 10, 9 and 7 are the lengths of the prefixes that
			// ObjectToString writes.
			if (st.StartsWith("GDI+Pen:")) { return ParsePen(st.Substring(8)); }
			else if (st.StartsWith("GDI+Brush:")) { return ParseBrush(st.Substring(10)); }
			else if (st.StartsWith("GDI+Font:")) { return ParseFont(st.Substring(9)); }
			else if (st.StartsWith("Object:"))
			{
				Type t = ParseType(st.Substring(7));
				if (t != null)
				{
					// Activator.CreateInstance needs a parameterless constructor; a type found
					// without one makes this throw instead of returning null.
					obj = Activator.CreateInstance(t);
				}
				return obj;
			}
			return null;
		}
		public static bool TryParseObject(string st, out object v)
		{
			v = ParseObject(st);
			return v != null;
		}
		//Type
		public static string TypeToString(Type t)
		{
			// The assembly-qualified name lets Type.GetType find the type in its own assembly when
			// it is read back.
			return t.AssemblyQualifiedName;
		}
		public static Type ParseType(string st)
		{
			if (st == null || st == "") { return null; }
			// Type.GetType returns null when the type is not found; TryParseType also absorbs any
			// exception it raises.
			return Type.GetType(st);
		}
		public static bool TryParseType(string st, out Type v)
		{
			v = null;
			try
			{
				v = Type.GetType(st);
			}
			catch
			{
			}
			return v != null;
		}
		//Pen
		public static string PenToString(Pen pen)
		{
			// Output example: 'Pen{Color [Red],3,0}'. An ARGB color adds three commas, which is
			// why ParsePen accepts either three or six fields.
			if (pen != null) { return "Pen{" + pen.Color + "," + pen.Width + "," + (int)pen.DashStyle + "}"; }
			return "";
		}
		public static Pen ParsePen(string st)
		{
			if (st == null || st.Trim() == "") { return null; }
			string[] ss;
			ss = st.Split('{');
			if (ss[0] != "Pen") { return null; }
			// The first field keeps the 'Pen{' prefix; ParseColor and the '=' splits below ignore
			// what comes before '[' or '='.
			st = st.Split('}')[0];
			ss = st.Split(',');
			if (ss.Length == 3)
			{
				Color c;
				float w;
				DashStyle d;
				Pen p;
				c = ParseColor(ss[0]);
				w = ParseFloat(ss[1]);
				// The dash style is stored as its integer value.
				d = (DashStyle)ParseInt(ss[2]);
				p = new Pen(c, w);
				p.DashStyle = d;
				return p;
			}
			else if (ss.Length == 6)
			{
				string[] sa, sr, sg, sb;
				string sb2;
				int ra, rr, rg, rb;
				Color c;
				float w;
				DashStyle d;
				Pen p;
				sa = ss[0].Split('=');
				if (sa.Length != 2) { return null; }
				sr = ss[1].Split('=');
				if (sr.Length != 2) { return null; }
				sg = ss[2].Split('=');
				if (sg.Length != 2) { return null; }
				sb = ss[3].Split('=');
				if (sb.Length != 2) { return null; }
				// The blue field still carries the color's closing bracket, so ' B=30]' gives
				// '30'. Each int.TryParse below leaves 0 when parsing fails.
				sb2 = sb[1].EndsWith("]") ? sb[1].Substring(0, sb[1].Length - 1) : sb[1];
				ra = rr = rg = rb = 0;
				int.TryParse(sa[1], out ra);
				int.TryParse(sr[1], out rr);
				int.TryParse(sg[1], out rg);
				int.TryParse(sb2, out rb);
				c = Color.FromArgb(ra, rr, rg, rb);
				w = ParseFloat(ss[4]);
				d = (DashStyle)ParseInt(ss[5]);
				p = new Pen(c, w);
				p.DashStyle = d;
				return p;
			}
			return null;
		}
		public static bool TryParsePen(string st, out Pen pen)
		{
			pen = ParsePen(st);
			return (pen != null);
		}
		//Brush
		public static string BrushToString(Brush brush)
		{
			if (brush == null) { return ""; }
			if (brush is SolidBrush) { SolidBrush b = (SolidBrush)brush; return "SolidBrush{" + b.Color + "}"; }
			// Output example: 'HatchBrush{5,Color [Red],Color [A=255, R=0, G=0, B=0]}', with the
			// hatch style stored as an integer.
			if (brush is HatchBrush) { HatchBrush b = (HatchBrush)brush; return "HatchBrush{" + (int)b.HatchStyle + "," + b.ForegroundColor + "," + b.BackgroundColor + "}"; }
			// Brush types other than SolidBrush and HatchBrush raise DIOException.
			DIOException.Throw("Brush " + brush + " の Serialize はサポートされていません(SolidBrush と HatchBrush 以外は未サポート)。");
			return null;
		}
		public static Brush ParseBrush(string st)
		{
			if (st == null || st.Trim() == "") { return null; }
			string[] ss;
			ss = st.Split('{');
			// Requires exactly one '{'; the text before it selects the brush kind.
			if (ss.Length != 2) { return null; }
			st = ss[1].Split('}')[0];
			if (ss[0] == "SolidBrush")
			{
				Color c;
				c = ParseColor(st);
				return new SolidBrush(c);
			}
			else if (ss[0] == "HatchBrush")
			{
				// Colors may contain commas, so the fields are found by position: p is the comma
				// after the style, and q is the '],' that closes the foreground color. For
				// '5,Color [Red],Color [Blue]', p is 1 and q is 12, giving '5', 'Color [Red]' and
				// 'Color [Blue]'. Without both markers the array stays empty and null is returned.
				int p = st.IndexOf(',');
				int q = p < 0 ? -1 : st.IndexOf("],", p);
				ss = q < 0 ? new string[0] : new string[] { st.Substring(0, p), st.Substring(p + 1, q - p), st.Substring(q + 2) };
				if (ss.Length != 3) { return null; }
				HatchStyle s;
				Color fc, bc;
				s = (HatchStyle)ParseInt(ss[0]);
				fc = ParseColor(ss[1]);
				bc = ParseColor(ss[2]);
				return new HatchBrush(s, fc, bc);
			}
			return null;
		}
		public static bool TryParseBrush(string st, out Brush brush)
		{
			brush = ParseBrush(st);
			return brush != null;
		}
		//Font
		public static string FontToString(Font font)
		{
			if (font == null) { return ""; }
			// Writes six comma-separated fields: family name, size, style, unit, GDI character
			// set, and the vertical-font flag as True or False.
			return "Font{" + font.FontFamily.Name + "," + font.Size + "," + (int)font.Style + "," + (int)font.Unit + "," + (int)font.GdiCharSet + "," + font.GdiVerticalFont + "}";
		}
		public static Font ParseFont(string st)
		{
			if (st == null || st.Trim() == "") { return null; }
			string[] ss;
			ss = st.Split('{');
			if (ss.Length != 2) { return null; }
			if (ss[0] != "Font") { return null; }
			st = ss[1].Split('}')[0];
			ss = st.Split(',');
			if (ss.Length != 6) { return null; }
			// Each numeric field goes through the DIO parsers, so an empty size or code reads as
			// 0.
			return new Font(ss[0], ParseFloat(ss[1]), (FontStyle)ParseInt(ss[2]), (GraphicsUnit)ParseInt(ss[3]), (byte)ParseInt(ss[4]), ParseBool(ss[5]));
		}
		public static bool TryParseFont(string st, out Font font)
		{
			font = ParseFont(st);
			return font != null;
		}
		//-----------------------------------------------------------------------------
		// オブジェクトレコードの読み書き
		// Format:XmlSerializer Key<TAB>Type.AssemblyQualifiedName
		public static void WriteXmlRecord(TextWriter sw, string key, object obj)
		{
			// The XML is built in a string first so it can go on one line. Carriage returns and
			// line feeds become the character references &#xD; and &#xA;, which the XML reader
			// turns back into the same characters.
			Type t = obj.GetType();
			XmlSerializer xs = new XmlSerializer(t);
			// The header line is the key, a tab and the assembly-qualified type name;
			// ReadXmlRecord splits it at the tab.
			sw.WriteLine(key + "\t" + TypeToString(t));
			StringWriter xw = new StringWriter();
			XmlWriterSettings xws = new XmlWriterSettings();
			xws.NewLineHandling = NewLineHandling.None;
			using (XmlWriter w = XmlWriter.Create(xw, xws)) { xs.Serialize(w, obj); }
			sw.WriteLine(xw.ToString().Replace("\r", "&#xD;").Replace("\n", "&#xA;"));
		}
		public static object ReadXmlRecord(TextReader sr, string key, string st)
		{
			// A caller that has already read the header can pass it in st; otherwise the next
			// non-skipped line is read.
			if (st == null || st.Trim() == "") { st = ReadLine(sr); }
			string[] sa = st.Split(new char[] { '\t' });
			// A header without a tab returns null without reading the XML line.
			if (sa.Length < 2) { return null; }
			if (sa[0] != key) { DIOException.Throw("ERROR:ReadXmlRecord(" + key + "): キーが一致しません。\n" + LastRecord); }
			Type t = ParseType(sa[1]);
			XmlSerializer xs = new XmlSerializer(t);
			// The XML must be on the very next non-skipped line, as WriteXmlRecord writes it.
			return xs.Deserialize(new StringReader(ReadLine(sr)));
		}
		// Format:Object レコードの読み書き
		// Format:Vector Key<TAB>Size<TAB>Values(Size)<TAB>;<TAB>Records
		// Format:Matrix Key<TAB>Xsize<TAB>Ysize<TAB>Values(Xsize*Ysize)<TAB>;<TAB>Records
		// Format:Dic    Key<TAB>Size<TAB>Key0<Tab>Value0<TAB>... <TAB>;<TAB>Records
		//=============================================================================
		// Records
		public delegate string ConvertToString(object obj);
		//object
		public static void WriteRecord<T>(TextWriter sw, string key, T arg, ConvertToString converter)
		{
			// A single value is stored as a one-element vector record, such as
			// Width<TAB>1<TAB>120<TAB>;<TAB>3, and ReadRecord reads it back through
			// ReadVectorRecord.
			WriteArrayRecord(sw, key, new T[] { arg }, converter);
		}
		public static T ReadRecord<T>(TextReader sr, string key, string st, ConvertFromString<T> converter)
		{
			T[] a = ReadVectorRecord(sr, key, st, converter);
			// A record written for a null array has ';' where the count belongs, so
			// ReadVectorRecord returns null and this returns default(T).
			if (a == null) { return default(T); }
			return a[0];
		}
		//Vector,Matrix
		public static void WriteArrayRecord<T>(TextWriter sw, string key, T[] arg, ConvertToString converter = null)
		{
			// Elements are separated by tabs, and a null element leaves an empty field. A value
			// whose text contains a tab would shift every later field when read.
			sw.Write(key);
			// A null array writes only the key and the closing fields, such as Data<TAB>;<TAB>4,
			// and the readers return that as null.
			if (arg != null)
			{
				sw.Write("\t");
				sw.Write(arg.Length.ToString());
				for (int i = 0; i < arg.Length; i++)
				{
					sw.Write("\t");
					if (arg[i] != null)
					{
						if (converter != null) { sw.Write(converter(arg[i])); }
						else { sw.Write(arg[i].ToString()); }
					}
				}
			}
			WriteEOR(sw);
		}
		public static void WriteArrayRecord<T>(TextWriter sw, string key, T[,] arg, ConvertToString converter = null)
		{
			sw.Write(key);
			if (arg != null)
			{
				sw.Write("\t");
				int xs = arg.GetLength(0);
				int ys = arg.GetLength(1);
				sw.Write(xs.ToString());
				sw.Write("\t");
				sw.Write(ys.ToString());
				// Row-major order: all values of the first index 0 come first, and
				// ReadMatrixRecord fills in the same order.
				for (int ix = 0; ix < xs; ix++)
				{
					for (int iy = 0; iy < ys; iy++)
					{
						sw.Write("\t");
						if (arg[ix, iy] != null)
						{
							if (converter != null) { sw.Write(converter(arg[ix, iy])); }
							else { sw.Write(arg[ix, iy].ToString()); }
						}
					}
				}
			}
			WriteEOR(sw);
		}
		/// <summary>
		/// The layout is key, count, values, ';' and record number, so a count n needs at least n +
		/// 4 fields. Example: V&lt;TAB&gt;2&lt;TAB&gt;7&lt;TAB&gt;9&lt;TAB&gt;;&lt;TAB&gt;5 has 6
		/// fields, and 2 &gt;= 3 is false, so it passes and converter receives '7' and '9'. A count
		/// that is not a number returns null; a negative count or a line short of fields raises
		/// DIOException.
		/// </summary>
		public static T[] ReadVectorRecord<T>(TextReader sr, string key, string st, ConvertFromString<T> converter)
		{
			T[] arg = null;
			if (st == null || st.Trim() == "") { st = ReadLine(sr); }
			string[] sa = st.Split(new char[] { '\t' });
			if (sa[0] != key) { DIOException.Throw("ERROR:ReadVectorRecord(" + key + "): キーが一致しません。\n" + LastRecord); }
			int n;
			if (!int.TryParse(sa[1], out n)) { return arg; }
			if (n < 0 || n >= (sa.Length - 3)) { DIOException.Throw("ERROR:ReadVectorRecord(" + key + "): 配列要素数が一致しません。\n" + LastRecord); }
			arg = new T[n];
			for (int i = 0; i < n; i++) { arg[i] = converter(sa[i + 2]); }
			return arg;
		}
		public static T[,] ReadMatrixRecord<T>(TextReader sr, string key, string st, ConvertFromString<T> converter)
		{
			T[,] arg = null;
			if (st == null || st.Trim() == "") { st = ReadLine(sr); }
			string[] sa = st.Split(new char[] { '\t' });
			if (sa[0] != key) { DIOException.Throw("ERROR:ReadVectorRecord(" + key + "): キーが一致しません。\n" + LastRecord); }
			int nx, ny;
			if (!int.TryParse(sa[1], out nx)) { return arg; }
			if (!int.TryParse(sa[2], out ny)) { return arg; }
			int n = nx * ny;
			if (n < 0 || n >= (sa.Length - 4)) { DIOException.Throw("ERROR:ReadMatrixRecord(" + key + "): 配列要素数が一致しません。\n" + LastRecord); }
			arg = new T[nx, ny];
			// Values start at index 3, after key, nx and ny, and j is pre-incremented from 2. With
			// nx = 2 and ny = 3, the line has 11 fields, and 6 >= 7 is false, so the check passes.
			int j = 2;
			for (int ix = 0; ix < nx; ix++)
			{
				for (int iy = 0; iy < ny; iy++)
				{
					arg[ix, iy] = converter(sa[++j]);
				}
			}
			return arg;
		}
		//List
		public static void WriteListRecord<T>(TextWriter sw, string key, List<T> list, ConvertToString converter = null)
		{
			// Uses the same layout as the vector form of WriteArrayRecord, so ReadVectorRecord and
			// ReadListRecord can read either.
			sw.Write(key);
			if (list != null)
			{
				sw.Write("\t");
				sw.Write(list.Count.ToString());
				for (int i = 0; i < list.Count; i++)
				{
					sw.Write("\t");
					if (list[i] != null)
					{
						if (converter != null) { sw.Write(converter(list[i])); }
						else { sw.Write(list[i].ToString()); }
					}
				}
			}
			WriteEOR(sw);
		}
		//Dictionary
		public static void WriteDictionaryRecord<TKey, TValue>(TextWriter sw, string key, Dictionary<TKey, TValue> list, ConvertToString KeyConverter, ConvertToString ValueConverter)
		{
			// After the count, keys and values alternate in the dictionary's enumeration order,
			// two fields per entry.
			sw.Write(key);
			if (list != null)
			{
				sw.Write("\t");
				sw.Write(list.Count);
				foreach (KeyValuePair<TKey, TValue> ele in list)
				{
					sw.Write("\t");
					if (KeyConverter != null)
					{
						sw.Write(KeyConverter(ele.Key));
					}
					else
					{
						sw.Write(ele.Key.ToString());
					}
					sw.Write("\t");
					if (ValueConverter != null)
					{
						sw.Write(ValueConverter(ele.Value));
					}
					else
					{
						sw.Write(ele.Value.ToString());
					}
				}
			}
			WriteEOR(sw);
		}
		public static List<T> ReadListRecord<T>(TextReader sr, string key, string st, ConvertFromString<T> converter)
		{
			if (st == null || st.Trim() == "") { st = ReadLine(sr); }
			string[] sa = st.Split(new char[] { '\t' });
			if (sa[0] != key) { DIOException.Throw("ERROR:ReadListRecord(" + key + "): キーが一致しません。\n" + LastRecord); }
			int n;
			if (!int.TryParse(sa[1], out n)) { return null; }
			// Same count check as ReadVectorRecord: n values need n + 4 fields, including the two
			// closing fields.
			if (n < 0 || n >= (sa.Length - 3)) { DIOException.Throw("ERROR:ReadListRecord(" + key + "): 要素数が一致しません。\n" + LastRecord); }
			List<T> list = new List<T>();
			for (int i = 0; i < n; i++) { list.Add(converter(sa[i + 2])); }
			return list;
		}
		public static Dictionary<TKey, TValue> ReadDictionaryRecord<TKey, TValue>(TextReader sr, string key, string st, DIO.ConvertFromString<TKey> key_converter, DIO.ConvertFromString<TValue> value_converter)
		{
			int n;
			Dictionary<TKey, TValue> list;
			if (st == null || st.Trim() == "") { st = ReadLine(sr); }
			string[] sa = st.Split(new char[] { '\t' });
			if (sa[0] != key) { DIOException.Throw("ERROR:ReadDictionaryRecord(" + key + "): キーが一致しません。\n" + DIO.LastRecord); }
			if (!int.TryParse(sa[1], out n)) { return null; }
			// A count n needs 2n + 4 fields: key, count, n keys and values, ';' and the record
			// number. For example, D<TAB>1<TAB>a<TAB>x<TAB>;<TAB>2 has 6 fields, and 2 >= 3 is
			// false.
			if (n < 0 || n * 2 >= (sa.Length - 3)) { DIOException.Throw("ERROR:ReadListRecord(" + key + "): 要素数が一致しません。\n" + DIO.LastRecord); }
			list = new Dictionary<TKey, TValue>();
			// Dictionary.Add throws when a converted key equals one already added.
			for (int i = 0; i < n * 2; i += 2) { list.Add(key_converter(sa[i + 2]), value_converter(sa[i + 3])); }
			return list;
		}
	}
}
