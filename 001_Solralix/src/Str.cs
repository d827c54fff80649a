/*
 * Static string helpers: Tail returns the last n characters, and two generic methods convert
 * values to and from strings through the TypeDescriptor converter registered for T.
 */
namespace Solralix {
    class Str {
        public static string Tail(string st, int n) {
            return st.Substring(st.Length - n);
        }
        public static string ConvertToString <T>(T value) {
            return (string)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertToString((object)value);
        }
        public static T ConvertFromString<T>(string value) {
            return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }
   }
}
