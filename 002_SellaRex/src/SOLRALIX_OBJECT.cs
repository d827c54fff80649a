/*
 * Enumerates the drawable object kinds, with NONE as zero and the rest numbered upward in order;
 * objects store one as ObjectID.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SolralixSerializer;
namespace SellaRex
{
    public enum SOLRALIX_OBJECT
    {
        NONE = 0,
        BOX,
        TEXT_BOX,
        LEGEND,
        TICK_X,
        TICK_Y,
        AXIS_X,
        AXIS_Y,
        PLOTAREA,
        GRAPH_SYMBOL,
        GRAPH,
        PAGE_TITLE,
        PAGE_LABEL,
        PAGE
    }

}
