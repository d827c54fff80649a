using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using SolralixSerializer;

//##############################################################################
namespace SellaRex
{
    /******************************************************************//**
     * <summary>
     *  SolralixGraph 클래스에서 사용하는 그래프를 그리는 동작을 구현한다.
     * </summary>
     *********************************************************************/
    public class SolralixGraphics : ISolralixSerializable
    {

        public virtual bool OnPlotLines(SolralixGraph graph, SolralixPen pen, PointF[] points,
                                        string id, int i)
        {
            // Each On hook returns false to let the library draw. A subclass returns true after
            // drawing the item itself, and the built-in drawing is then skipped.
            return false;
        }

        public virtual RectangleF TickRectangle(SolralixTick tick, float v, float x, float y)
        {
            // The default returns an empty rectangle; a subclass can override it to supply a
            // tick's label bounds.
            return RectangleF.Empty;
        }

        public virtual bool OnDrawPlotSymbol(SolralixPlotSymbol symbol, SolralixPen pen, PointF[] points)
        {
            return false;
        }

        public virtual bool OnDrawTickY(SolralixTickY tick, float v, float x, float y)
        {
            return false;
        }

        public virtual bool OnDrawTickX(SolralixTickX tick, float v, float x, float y)
        {
            return false;
        }

        public virtual bool OnDrawBox(SolralixBox box)
        {
            return false;
        }

        public virtual bool OnDrawTextBox(SolralixTextBox box)
        {
            return false;
        }

        public virtual bool OnDrawLegend(SolralixLegend legend)
        {
            return false;
        }

        //**********************************************************************
        // PRIVATE MEMBERS
        //==============================================================================
        /******************************************************************//**
         * :SolralixGraphics::m_LineAntiAlias Graphics::LineAntiAlias을 위한 멤버 변수.
         *********************************************************************/
        private bool m_LineAntiAlias = true;

        //==============================================================================
        /******************************************************************//**
         * :SolralixGraphics::m_TextAntiAlias Graphics::TextAntiAlias을 위한 멤버 변수.
         *********************************************************************/
        private bool m_TextAntiAlias = true;

        //==============================================================================
        /******************************************************************//**
         * :SolralixGraphics::m_Graphics Graphics::::Graphics을 위한 멤버 변수.
         *********************************************************************/
        private Graphics m_Graphics = null;

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  그래프 선 그리는 모드가 안티에일릭인 지
         *  알려주는 플래그의 대입 및 반환 함수.
         * </summary>
         * <value>그래프 선 그리는 모드가 안티에일릭인 지
         *  알려주는 플래그.</value> 
         *********************************************************************/
        public bool LineAntiAlias
        {
            get
            {
                return m_LineAntiAlias;
            }

            set
            {
                m_LineAntiAlias = value;
            }
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  텍스트 그리는 모드가 안티에일릭인 지
         *  알려주는 플래그의 대입 및 반환 함수.
         * </summary>
         * <value>텍스트 그리는 모드가 안티에일릭인 지
         * 알려주는 플래그</value>
         *********************************************************************/
        public bool TextAntiAlias
        {
            get
            {
                return m_TextAntiAlias;
            }

            set
            {
                m_TextAntiAlias = value;
            }
        }
        // PRIVATE MEMBERS
        //**********************************************************************
        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다.
         * </summary>
         * <param name="parent">SolralixGraphics 멤버의 명칭을 저장하려 부모의 정보.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::Save"/>
         *********************************************************************/
        public virtual void Save(object parent, TextWriter tw)
        {
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다
         * </summary>
         * <param name="parent">SolralixGraphics 멤버의 명칭을 저장하려 부모의 정보.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::SaveContents"/>
         *********************************************************************/
        public virtual void SaveContents(object parent, TextWriter tw)
        {
            // Both flags go in one record, line first and text second; RestoreContents reads them
            // by that position.
            DIO.WriteArrayRecord(tw, "AntiAlias", new bool[] { m_LineAntiAlias, m_TextAntiAlias });
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  tr에 연결된 텍스트 파일의 정보로 자신의 멤버 변수를 설정한다.
         * </summary>
         * <param name="parent">멤버에서 읽고자하는 이름이 소속된 부모의 정보.
         * 보통은 <c>this</c>를 사용한다.</param>
         * <param name="tr">자신의 정보를 연결한 TextReader</param>
         * <returns></returns>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::Restore"/>
         *********************************************************************/
        public virtual void Restore(object parent, TextReader tr)
        {
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  tr에 연결된 텍스트 파일의 정보로 자신의 멤버 변수를 설정한다.
         * </summary>
         * <param name="parent">멤버에서 읽고자하는 이름이 소속된 부모의 정보.
         * 보통은 <c>this</c>를 사용한다.</param>
         * <param name="tr">자신의 정보를 연결한 TextReader</param>
         * <returns></returns>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::Restore"/>
         *********************************************************************/
        public virtual void RestoreContents(object parent, TextReader tr)
        {
            // The record must hold two values, or the second read throws.
            bool[] data = DIO.ReadVectorRecord<bool>(tr, "AntiAlias", null, DIO.ParseBool);
            m_LineAntiAlias = data[0];
            m_TextAntiAlias = data[1];
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  GDI+ 그리기 객체(Graphics)를 측정/대입한다.
         * </summary>
         * <value>GDI+ 그리기 객체(Graphics)</value>
         *********************************************************************/
        public Graphics Graphics
        {
            get
            {
                return m_Graphics;
            }

            // The anti-alias flags are applied only when a Graphics is assigned. Changing the
            // flags later does nothing until the Graphics is set again.
            internal set
            {
                m_Graphics = value;
                if (m_Graphics != null) {
                    if (TextAntiAlias)
                        Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    else
                        Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

                    if (LineAntiAlias) {
                        // The high-quality pixel offset is paired with smoothing, so line
                        // positions shift by a half pixel compared with the default mode.
                        Graphics.SmoothingMode = SmoothingMode.HighQuality;
                        Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    } else {
                        Graphics.SmoothingMode = SmoothingMode.Default;
                        Graphics.PixelOffsetMode = PixelOffsetMode.Default;
                    }
                }
            }
        }
    }
}
