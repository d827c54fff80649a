using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
namespace TextExchanger
{
    /// <summary>
    /// WRITE shares the value 0 with OK, so the two cannot be told apart.
    /// </summary>
    internal enum TEXT_EXCHANGE_STATUS
    {
        OK = 0,
        WRITE = OK,
        WRITE_UNIQUE,
        READ_ONLY,
        NOT_IMPL,
        ERROR = -1
    }
    internal enum TEXT_EXCHANGE_ACTION
    {
        GET = 0,
        CAN_SET,
        SET,
        CHECK
    }
    /// <summary>
    /// Performs one exchange step; returns whether it succeeded.
    /// </summary>
    internal delegate bool ExchangeValue(TextValueExchanger ex);
    /// <summary>
    /// Returns a comparison result for ordering two objects.
    /// </summary>
    internal delegate int Compare(object o1, object o2);
}
namespace SellaRex
{
    internal delegate string GetRowInfo (object row, int ixRow);
    internal delegate string GetCellInfo (object cell, object row, TextExchanger.TextValueExchanger exch);
}
