/*
 * Raises solver errors as GException objects that carry a RESULT code, first showing a message box
 * unless the static Silent switch is set.
 */
using System;
using System.Windows.Forms;

namespace Solralix
{
    public class GException : Exception
    {
        public static  bool Silent = false;
        public RESULT result;
        public GException(RESULT r,string stMsg) : base(stMsg)
        {
          result = r;
        }
        public  static void Throw(RESULT r,string stMsg)
        {
          if( !Silent ) MessageBox.Show(stMsg,"Solralix:"+Processor.ResultString(r));
          throw new GException(r,stMsg);
        }
    }
}
