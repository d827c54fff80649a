/*
 * Holds a font, a text brush and an enabled flag for drawing strings, serialised through DIO as an
 * "Enabled" record and a "GDI Objects" record of brush then font. A missing font or brush is
 * filled on first read with a clone of the control default font or of black. The Brush setter
 * keeps only SolidBrush values. ToPage turns a font into a cached world-unit copy sized in
 * millimetres for the page, and Dialog edits font and colour through the shared font dialog of
 * SolralixCanvas.
 */
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SolralixSerializer;

//##############################################################################
namespace SellaRex
{
    /************************************************************************//**
     * :SolralixFont
     * <summary>
     * 문자열 그리기용 폰트, 문자열 색상 펜, Enable 속성을 가진 문자열 메모리 관리 class.
     * Font와 Brush 사용.
     * </summary>
     ****************************************************************************/
    public class SolralixFont : ISellaRex, ISolralixSerializable
    {
        //**********************************************************************
        // PRIVATE MEMBERS
        //==============================================================================
        /******************************************************************//**
         * :SolralixFont::m_Font SolralixFont::Font을 위한 멤버 변수.
         *********************************************************************/
        private Font m_Font;                                        //SERIALIZED
        private Brush m_Brush;                                      //SERIALIZED
        private bool m_Enabled = true;                              //SERIALIZED
        
        /// <summary>
        /// Writes nothing; all state goes out through SaveContents.
        /// </summary>
        public void Save(object parent, TextWriter tw)
        {
        }

        public void SaveContents(object parent, TextWriter tw)
        {
            DIO.WriteArrayRecord(tw, "Enabled", new bool[] { m_Enabled } );
            // The brush comes first and the font second; RestoreContents indexes the read array in
            // that order.
            DIO.WriteArrayRecord(tw, "GDI Objects", new object[] { m_Brush, m_Font }, DIO.ObjectToString);
        }

        public void Restore(object parent, TextReader tr)
        {
        }

        public void RestoreContents(object parent, TextReader tr)
        {
            m_Enabled = DIO.ReadVectorRecord<bool>(tr, "Enabled", null, DIO.ParseBool)[0];
            object[] t = DIO.ReadVectorRecord<object>(tr, "GDI Objects", null, DIO.ParseObject);
            m_Brush = (Brush)t[0];
            // Both objects are assigned directly, so the SolidBrush check of the Brush setter is
            // not applied to a restored brush.
            m_Font  = (Font)t[1];
        }

        //##############################################################################
        // CONSTRUCTOR & DESTRUCTURER

        public SolralixFont()
        {
        }

        public SolralixFont(Font font)
        {
            // The brush stays null until first read, when the getter supplies a black clone.
            m_Font = font;
        }

        public SolralixFont(Font font, Brush brush)
        {
            m_Font = font;
            // This is assigned directly, so unlike the Brush setter it keeps a brush of any type,
            // or null.
            m_Brush = brush;
        }
        //**********************************************************************
        // PROPERTIES
        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  SolralixFont을 지정하는지 알려줄 플래그를 설정하거나 반환한다.
         * </summary>
         *********************************************************************/
        public bool Enabled {
            get {
                return m_Enabled;
            }

            set {
                m_Enabled = value;
            }
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  문자열 SolralixFont을 반환한다.
         * </summary>
         * <value>문자열 SolralixFont</value>
         *********************************************************************/
        public Font Font {
            get {
                if (m_Font != null)
                    return m_Font;

                // This also covers a null set through the setter; the clone gives this object a
                // Font of its own.
                m_Font = (Font)Control.DefaultFont.Clone();
                return m_Font;
            }

            set {
                m_Font = value;
            }
        }

        public Brush Brush {
            get {
                if (m_Brush != null)
                    return m_Brush;

                m_Brush = (Brush)Brushes.Black.Clone();
                return m_Brush;
            }

            set {
                // Null and non-solid brushes are ignored, and the current brush is kept.
                if (value is SolidBrush)
                    m_Brush = value;
            }
        }

        // The page is drawn in world units of 1 mm (SolralixCanvas.SetMillimetreUnit), so texts on
        // it take a world-unit copy of the font sized in millimetres: the same size as before, but
        // libgdiplus then scales it with the transform like the positions.
        private static readonly Dictionary<Font, Font> s_PageFonts = new Dictionary<Font, Font>();

        internal static Font ToPage(Font f)
        {
            Font w;
            // Points are converted at 72 per inch and 25.4 mm per inch, so a 10 pt font becomes 10
            // × 25.4 / 72, about 3.53 world units. The copy is cached under the source font and
            // entries are never removed, so every equal font shares one page font.
            if (!s_PageFonts.TryGetValue(f, out w))
                s_PageFonts[f] = w = new Font(f.FontFamily, f.SizeInPoints * 25.4F / 72.0F, f.Style, GraphicsUnit.World, f.GdiCharSet, f.GdiVerticalFont);
            return w;
        }

        /// <summary>
        /// This reads Font, so an unset font is first replaced by the default before conversion.
        /// </summary>
        internal Font PageFont { get { return ToPage(Font); } }

        public bool Dialog()
        {
            SolralixCanvas.FontDialog.Font = Font;
            // The cast assumes a SolidBrush; reading Brush creates the black default if none is
            // set.
            SolralixCanvas.FontDialog.Color = ((SolidBrush)Brush).Color;

            if (SolralixCanvas.FontDialog.ShowDialog(SolralixCanvas.ParentForm) == DialogResult.OK) {
                // The dialog's font replaces the current one, and the colour is set on the
                // existing brush in place; cancel changes neither.
                Font = SolralixCanvas.FontDialog.Font;
                ((SolidBrush)Brush).Color = SolralixCanvas.FontDialog.Color;
                return true;
            }
            return false;
        }
    }
}
