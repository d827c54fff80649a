/*
 * Declares a one-method boolean Dialog interface and a string-returning grid-row filter delegate.
 */
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TextExchanger;
namespace SellaRex
{
    public interface ISellaRex
    {
        bool Dialog();
    }
    internal delegate string GridRowFilter(object parent, object obj);
}
