using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SolralixSerializer;
using Microsoft.Win32;
namespace SellaRex
{
    public enum OPEN_PAGE
    {
        PAGE_LIST = 1,
        PAGE_GRAPH = 2,
        PAGE_RESULT = 3
    }
    /// <summary>
    /// Returns the text to show for a variable of the given processor.
    /// </summary>
    public delegate string SolralixVariableFilter(Solralix.Processor pr, Solralix.Variable var);
}
