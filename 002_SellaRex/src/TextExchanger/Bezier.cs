/*
 * Declares an int-returning object comparison delegate and two delegates that produce text
 * describing a row or a cell.
 */
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
namespace TextExchanger
{
    internal delegate int Compare(object o1, object o2);
}
namespace SellaRex
{
    internal delegate string GetRowInfo (object row, int ixRow);
    internal delegate string GetCellInfo (object cell, object row, TextExchanger.TextValueExchanger exch);
}
