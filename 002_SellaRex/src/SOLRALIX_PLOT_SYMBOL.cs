/*
 * Lists the plot marker shapes; ResetLines cycles through the first nine by casting a counter that
 * starts at zero.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using SolralixSerializer;
namespace SellaRex
{
    public enum SOLRALIX_PLOT_SYMBOL
    {
        CIRCLE,
        TRIANGLE1,
        TRIANGLE2,
        BOX,
        DIAMOND,
        CROSS1,
        CROSS2,
        HOURGLASS,
        BUTTERFLY,
        CUSTOM
    }
}
