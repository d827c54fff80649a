/*
 * Declares a two-value move direction enum, a parent-linked position contract with float top and
 * left, and a point hit-test contract returning an object.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using SolralixSerializer;
using Microsoft.Win32;
namespace SellaRex
{
    internal enum MOVE_DIRECTION
    {
        VERTICAL = 1,
        HORIZONTAL = 2
    }
    internal interface ISolralixCordinate
    {
        ISolralixCordinate Parent { get; set; }
        float Top { get; set; }
        float Left { get; set; }
    }
    internal interface ISolralixMouseAction
    {
        object HitTest(PointF pt);
    }

}
