using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SellaRex {
    /// <summary>
    /// Puts a metafile drawn by SolralixCanvas on the clipboard.
    /// </summary>
    internal static class ClipboardMetafileHelper {
        /// <summary>
        /// Hands the metafile to the managed clipboard under the enhanced metafile format; hWnd,
        /// the clipboard owner of the Win32 calls, is not needed there.
        /// </summary>
        internal static bool PutEnhMetafileOnClipboard(IntPtr hWnd, Metafile mf) {
            DataObject data = new DataObject();
            data.SetData(DataFormats.EnhancedMetafile, mf);
            Clipboard.SetDataObject(data, true);
            return true;
        }
    }
}
