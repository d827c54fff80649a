/*
 * Holds a GDI+ brush with an on/off flag and writes both as DIO records, reading them back in the
 * same order. The setter accepts only SolidBrush values, and a missing brush is replaced by a
 * white clone the first time it is read. Dialog edits the colour of that brush in place through
 * the shared colour dialog of SolralixCanvas.
 */
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using SolralixSerializer;

//##############################################################################
namespace SellaRex
{
    /************************************************************************//**
     * @class   SolralixBrush
     * @brief   Solid Brush와 Enable 속성을 가진 Brush 메모리 관리 class.
     ************************************************************************/
    public class SolralixBrush : ISellaRex, ISolralixSerializable
    {
        //**********************************************************************
        // PRIVATE MEMBERS
        //==============================================================================
        /******************************************************************//**
         * :SolralixBrush::m_Brush SolralixBrush::Brush를 위한 멤버 변수.
         *********************************************************************/
        private Brush m_Brush;                                      //SERIALIZED
        private bool m_Enabled = true;                              //SERIALIZED

        /// <summary>
        /// Writes nothing; the flag and brush go out only through SaveContents.
        /// </summary>
        public void Save(object parent, TextWriter tw)
        {
        }

        public void SaveContents(object parent, TextWriter tw)
        {
            // RestoreContents reads these two records back by name in this same order.
            DIO.WriteArrayRecord(tw, "Enabled", new bool[] { m_Enabled });
            DIO.WriteArrayRecord(tw, "GDI Brush", new Brush[] {m_Brush}, DIO.ObjectToString);
        }

        public void Restore(object parent, TextReader tr)
        {
        }

        public void RestoreContents(object parent, TextReader tr)
        {
            m_Enabled = DIO.ReadVectorRecord<bool>(tr, "Enabled", null, DIO.ParseBool)[0];
            // The restored object is assigned directly, so the SolidBrush check of the Brush
            // setter does not apply here.
            m_Brush = (Brush)DIO.ReadVectorRecord<object>(tr, "GDI Brush", null, DIO.ParseObject)[0];
        }

        //##############################################################################
        // CONSTRUCTOR & DESTRUCTURER

        public SolralixBrush() {
        }

        public SolralixBrush(Brush brush) {
            // This goes through the setter, so a brush that is not a SolidBrush is dropped and the
            // getter later supplies white.
            Brush = brush;
        }
        //
        //##############################################################################
        // PROPERTIES
        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  SolralixBrush를 지정하는지 알려줄 플래그를 설정하거나 반환한다.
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
         *  SolralixBrush을 반환한다.
         * </summary>
         * <value>SolralixBrush</value>
         *********************************************************************/
        public Brush Brush {
            get {
                if (m_Brush != null)
                    return m_Brush;

                // Cloning gives this object a brush of its own whose colour Dialog can change; the
                // shared system brush cannot be altered.
                m_Brush = (Brush)Brushes.White.Clone();
                return m_Brush;
            }

            set {
                // Null and every other brush type are ignored, and the current brush is kept.
                if (value is SolidBrush) {
                    m_Brush = value;
                }
            }
        }

        public bool Dialog()
        {
            // Reading Brush creates the white default if none is set; the cast assumes a
            // SolidBrush.
            SolralixCanvas.ColorDialog.Color = ((SolidBrush)Brush).Color;
            if (SolralixCanvas.ColorDialog.ShowDialog(SolralixCanvas.ParentForm) == DialogResult.OK) {
                ((SolidBrush)Brush).Color = SolralixCanvas.ColorDialog.Color;
                // This returns true only after OK, by which point the colour is already on the
                // brush; cancel leaves the brush unchanged.
                return true;
            }
            return false;
        }
    }
}
