/*
 * Numbers three page choices, list, graph and result, starting at one.
 */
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
}
