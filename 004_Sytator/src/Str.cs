/*
 * Static string helpers: Tail returns the last n characters of st, and the two converters turn
 * values to and from text through the TypeDescriptor converter for T.
 */
using System.ComponentModel;

namespace Sytator
{
	internal class Str
	{
		public static string Tail(string st, int n)
		{
			return st.Substring(st.Length - n);
		}

		public static string ConvertToString<T>(T value)
		{
			return TypeDescriptor.GetConverter(typeof(T)).ConvertToString(value);
		}

		public static T ConvertFromString<T>(string value)
		{
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
		}
	}
}
