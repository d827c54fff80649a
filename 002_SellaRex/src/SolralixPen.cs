/*
 * Wraps a GDI+ pen and an enabled flag, serialised as two DIO records, "Enabled" and "GDI Pen",
 * which RestoreContents reads back in the order SaveContents writes them. A pen that was never set
 * is created on first read as a clone of black at width 0.1. Dialog hands this object to FormPen
 * for editing.
 */
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using SolralixSerializer;

//##############################################################################
namespace SellaRex
{
    //**************************************************************************
    public class SolralixPen : ISellaRex, ISolralixSerializable
    {
        //**********************************************************************
        // PRIVATE MEMBERS
        //==============================================================================
        /******************************************************************//**
         * :SolralixPen-m_Pen SolralixPen::Pen 멤버 변수.
         *********************************************************************/
        private Pen  m_Pen;                                         //SERIALIZED
        private bool m_Enabled = true;                              //SERIALIZED

        /// <summary>
        /// Writes nothing; the flag and pen go out only through SaveContents.
        /// </summary>
        public void Save(object parent, TextWriter tw)
        {
        }

        public void SaveContents(object parent, TextWriter tw)
        {
            DIO.WriteArrayRecord(tw, "Enabled", new bool[] { m_Enabled });
            DIO.WriteArrayRecord(tw, "GDI Pen", new Pen[] {m_Pen}, DIO.ObjectToString);
        }

        public void Restore(object parent, TextReader tr)
        {
        }

        public void RestoreContents(object parent, TextReader tr)
        {
            m_Enabled = DIO.ReadVectorRecord<bool>(tr, "Enabled", null, DIO.ParseBool)[0];
            // The pen is assigned directly, so a restored pen keeps the width it was read with and
            // is not reset to 0.1.
            m_Pen = (Pen)DIO.ReadVectorRecord<object>(tr, "GDI Pen", null, DIO.ParseObject)[0];
        }

        //##############################################################################
        // CONSTRUCTOR & DESTRUCTURER

        public SolralixPen()
        {
        }

        public SolralixPen(Pen pen)
        {
            m_Pen = pen;
            // This sets the width on the caller's own Pen object, since it is stored by reference;
            // a null pen throws here.
            m_Pen.Width = 0.1f;
        }
        //
        //##############################################################################
        // PROPERTIES
        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  선 그리기용 펜, SolralixPen을 지정하는지 알려줄 플래그를
         *  설정하거나 반환한다.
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
         *  선 그리기용 펜, SolralixPen을 반환한다.
         * </summary>
         * <value>선 그리기용 펜, SolralixPen</value>
         *********************************************************************/
        public Pen Pen {
            get {
                if (m_Pen != null)
                    return m_Pen;

                // Cloning gives a pen whose width can be set; the shared Pens.Black cannot be
                // changed.
                m_Pen = (Pen)Pens.Black.Clone();
                m_Pen.Width = 0.1f;
                return m_Pen;
            }

            set {
                // There is no check here: null is accepted, and the next read replaces it with the
                // black default.
                m_Pen = value;
            }
        }

        public bool Dialog()
        {
            // A new form is made on each call and disposed after the modal dialog closes; the
            // result is true only when the dialog ends with OK.
            FormPen FP = new FormPen(this);

            bool r = (FP.ShowDialog(SolralixCanvas.ParentForm) == DialogResult.OK);
            FP.Dispose();
            FP = null;
            return r;
        }
    }
}
