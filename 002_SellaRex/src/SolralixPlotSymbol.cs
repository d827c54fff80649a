using System;
using System.IO;
using System.Drawing;
using SolralixSerializer;
using System.Drawing.Drawing2D;

//##############################################################################
namespace SellaRex
{
    /******************************************************************//**
     * <summary>
     *  스캐터 그래프의 플롯 심볼을 정의하는 구조체 메모리를 관리한다.
     * </summary>
     * <remarks>
     * <ul><li>Mark
     * <ul><li>심볼의 모양.
     * </ul><li>Pen 심볼의 외곽선을 그리기 위한 펜.
     * <li>Brush 심볼 내부를 칠하기 위한 브러시.
     * </ul>
     *********************************************************************/
    public class SolralixPlotSymbol : Solralix2D
    {
        /******************************************************************//**
         * :SolralixPlotSymbo::m_Pen SolralixPlotSymbol::Pen을 위한 멤버 변수.
         *********************************************************************/
        private SolralixPen m_Pen = new SolralixPen();

        /******************************************************************//**
         * :SolralixPlotSymbo::m_Brush SolralixPlotSymbol::Brush를 위한 멤버 변수.
         *********************************************************************/
        private SolralixBrush m_Brush = new SolralixBrush();

        /******************************************************************//**
         * :SolralixPlotSymbo::m_Mark SolralixPlotSymbol::Mark를 위한 멤버 변수.
         *********************************************************************/
        private SOLRALIX_PLOT_SYMBOL m_Mark;

        /******************************************************************//**
         * :SolralixPlotSymbo::m_Size SolralixPlotSymbol::Size를 위한 멤버 변수.
         *********************************************************************/
        private float m_Size = 2.0f;

        /******************************************************************//**
         * :SolralixPlotSymbo::m_Span SolralixPlotSymbol::Span을 위한 멤버 변수.
         *********************************************************************/
        private int m_Span = 10;

        //==============================================================================
        /******************************************************************//**
         * <summary>
         * 심볼을 정의하는 멤버에 기본 값을 대입한다.
         * </summary>
         *********************************************************************/
        public SolralixPlotSymbol()
        {
            // A symbol starts outlined only; the fill brush must be enabled explicitly before Draw
            // fills any shape.
            Brush.Enabled = false;

            // The object ID tags this instance as a graph symbol for code that dispatches on
            // ObjectID.
            ObjectID = SOLRALIX_OBJECT.GRAPH_SYMBOL;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다.
         * </summary>
         * <param name="parent">SolralixPlotSymbol 멤버의 명칭을 저장하려 부모의 정보.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::Save"/>
         *********************************************************************/
        public override void Save(object parent, TextWriter tw)
        {
            // Save writes the base, pen and brush in this order, and Restore reads them back in
            // the same order; reordering either side desynchronises the file.
            base.Save(parent, tw);
            m_Pen.Save(parent, tw);
            m_Brush.Save(parent, tw);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다
         *  SolralixPlotSymbol::Save와 달리 자신의 첫해서도 저장한다.
         * </summary>
         * <param name="parent">SolralixPlotSymbol 멤버의 명칭을 저장하려 부모의 정보.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::SaveContents"/>
         *********************************************************************/
        public override void SaveContents(object parent, TextWriter tw)
        {
            // The record order here (base, Size, Mark&Span, pen, brush) must match RestoreContents
            // exactly, because records are read back sequentially by name.
            base.SaveContents(parent, tw);
            DIO.WriteArrayRecord(tw, "Size", new float[] { m_Size });
            // Mark is stored as its integer value, so renumbering SOLRALIX_PLOT_SYMBOL members
            // changes the meaning of saved files.
            DIO.WriteArrayRecord(tw, "Mark&Span", new int[] { (int)m_Mark, m_Span });
            m_Pen.SaveContents(parent, tw);
            m_Brush.SaveContents(parent, tw);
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
        public override void Restore(object parent, TextReader tr)
        {
            base.Restore(parent, tr);
            m_Pen.Restore(parent, tr);
            m_Brush.Restore(parent, tr);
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
        public override void RestoreContents(object parent, TextReader tr)
        {
            base.RestoreContents(parent, tr);
            // Only element 0 is used; a "Size" record with no values makes the index throw.
            m_Size = DIO.ReadVectorRecord<float>(tr, "Size", null, DIO.ParseFloat)[0];
            // The record must hold at least two integers, the mark at index 0 and the span at
            // index 1, or the reads below throw.
            int[] data = DIO.ReadVectorRecord<int>(tr, "Mark&Span", null, DIO.ParseInt);
            // The cast accepts any integer, so an unknown value falls through to the default case
            // in Draw and draws nothing.
            m_Mark = (SOLRALIX_PLOT_SYMBOL)data[0];
            m_Span = data[1];
            m_Pen.RestoreContents(parent, tr);
            m_Brush.RestoreContents(parent, tr);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  SolralixPlotSymbol 선언에서 사용되는 마크의 종류를 설정 하거나 반환한다.
         * </summary>
         *********************************************************************/
        public SOLRALIX_PLOT_SYMBOL Mark
        {
            get
            {
                return m_Mark;
            }

            set
            {
                this.m_Mark = value;
            }
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  SolralixGraphics::DrawPlotSymbol에서  그래프 심볼을 그리기 위해 선 그리기
         *  용 펜, SolralixPen을 지정한다.
         * </summary>
         * <value>선 그리기용 펜, SolralixPen</value>
         *********************************************************************/
        public SolralixPen Pen
        {
            get
            {
                return m_Pen;
            }

            set
            {
                // A null pen is ignored, so Pen never returns null through this setter.
                if (value != null)
                    m_Pen = value;
            }
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  SolralixGraphics::DrawPlotSymbol에서  그래프 심볼을 그릴 때 채우기
         *  용 브러시인, SolralixBrush를 지정한다.
         * </summary>
         * <value>채우기용 브러시, SolralixBrush</value>
         *********************************************************************/
        public SolralixBrush Brush
        {
            get
            {
                return m_Brush;
            }

            set
            {
                // A null brush is ignored; the previous brush stays in place.
                if (value != null)
                    m_Brush = value;
            }
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  SolralixGraphics::DrawPlotSymbol에서  그래프 심볼을 그리는 간격을
         *  설정하거나 반환한다.
         * </summary>
         * <value>그래프 심볼을 그릴 때 그리는 기호의 간격.</value>
         *********************************************************************/
        public int Span
        {
            get
            {
                return m_Span;
            }

            // Draw uses Span as a modulus, so a value of 0 throws there, and the exception is
            // swallowed by Draw's catch.
            set
            {
                m_Span = value;
            }
        }

        /******************************************************************//**
         * <summary>
         *  설정된 속성으로 심볼의 크기를 반환한다.
         * </summary>
         * <value>심볼의 크기</value>
         * <remarks>
         *  Visible값이 false이면 0을 반환한다.
         * </remarks>
         *********************************************************************/
        public float Size {
            get {
                // A hidden symbol reports size 0, so layout code sees no extent for it, while the
                // stored size is kept for when it becomes visible again.
                if (Visible)
                    return m_Size;
                return 0.0f;
            }

            set {
                m_Size = value;
            }
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  심볼을 채울 수 있는지를 반환한다.
         * </summary>
         * <returns>
         *      <c> true </c> 은 일반적인 경우이고
         *      <c> false </c> 는 SolralixPlotSymbol::Mark가<c> CROSS1, CROSS2 </c>인 경우
         * </returns>
         *********************************************************************/
        public bool CanFill()
        {
            // The two cross marks are plain line pairs with no closed area, so they are never
            // filled.
            if ((Mark == SOLRALIX_PLOT_SYMBOL.CROSS1) || (Mark == SOLRALIX_PLOT_SYMBOL.CROSS2))
                return false;
            return true;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  중심이 점(x, y)에 위치하는 그래프 심볼을 그린다.
         * </summary>
         * <param name="G">그래프 심볼을 그릴 그래픽 인스턴스.</param>
         * <param name="pen">선 그리기용 펜.<br/>
         *  null를 지정하면 자신의 Pen 속성을 사용한다.
         * </param>
         * <param name="points">그래프 심볼의 중심의 x축과 y축의 배열.</param>
         *********************************************************************/
        public void Draw(SolralixGraphics G, SolralixPen pen, PointF[] points)
        {
            //------------------------------------------------------------------
            // User defined graph drawing
            if (G.OnDrawPlotSymbol(this, pen, points))
                //Already drawn by User
                return;
            
            //------------------------------------------------------------------
            if (!Visible)
                return;

            // Draw renders one symbol at every Span-th point, beginning with index 0. The user
            // hook runs first and can take over drawing completely.
            PointF[] p;

            Graphics _G = G.Graphics;
            SolralixPen _P;
            // An explicit pen overrides the symbol's own Pen, so a caller can draw the symbols in
            // a series' line colour.
            if (pen != null)
                _P = pen;
            else
                _P = Pen;

            float size, x, y;

            //------------------------------------------------------------------
            Pen pp = _P.Pen;
            // The pen is shared with line drawing. Its dash style is saved here and forced to
            // solid so the symbol outlines are not dashed.
            DashStyle ds = pp.DashStyle;
            float[] dp = null;
            // A custom dash pattern is only read when the style is Custom, because the pattern
            // getter is only meaningful for that style.
            if (ds == DashStyle.Custom)
                dp = pp.DashPattern;
            pp.DashStyle = DashStyle.Solid;
            try
            {
                // With Span 10, points 0, 10, 20 and so on get symbols, and the points in between
                // are skipped.
                for (int i = 0; i < points.Length; i++)
                {
                    if ((i % Span) != 0)
                        continue;

                    x = points[i].X;
                    y = points[i].Y;
                    // size is the half-width. For Size 6, a box spans x-3 to x+3 around the
                    // centre.
                    size = Size / 2.0f;
                    switch (Mark)
                    {
                        case SOLRALIX_PLOT_SYMBOL.CIRCLE: {
                            // The fill is drawn before the outline so the outline stays visible on
                            // top of it.
                            if (CanFill() && Brush.Enabled)
                                _G.FillEllipse(Brush.Brush, 
                                        new RectangleF(x - Size/2.0f,
                                                       y - Size/2.0f,
                                                       Size,
                                                       Size));
                            _G.DrawEllipse(pp, 
                                    new RectangleF(x - Size / 2.0f,
                                                   y - Size / 2.0f,
                                                   Size,
                                                   Size));
                            break;
                        }
                        // TRIANGLE1 has its apex at y - size, which is upward in screen
                        // coordinates.
                        case SOLRALIX_PLOT_SYMBOL.TRIANGLE1: {
                            p = new PointF[] {  new PointF(x - size, y + size),
                                                new PointF(x,        y - size),
                                                new PointF(x + size, y + size)  };
                            if (CanFill() && Brush.Enabled)
                                _G.FillPolygon(Brush.Brush, p);
                            _G.DrawPolygon(pp, p);
                            break;
                        }
                        // TRIANGLE2 is the inverted triangle, with its apex at y + size.
                        case SOLRALIX_PLOT_SYMBOL.TRIANGLE2: {
                            p = new PointF[] {  new PointF(x - size, y - size),
                                                new PointF(x + size, y - size),
                                                new PointF(x,        y + size)  };
                            if (CanFill() && Brush.Enabled)
                                _G.FillPolygon(Brush.Brush, p);
                            _G.DrawPolygon(pp, p);
                            break;
                        }
                        case SOLRALIX_PLOT_SYMBOL.BOX: {
                            p = new PointF[] {  new PointF(x - size, y + size),
                                                new PointF(x - size, y - size),
                                                new PointF(x + size, y - size),
                                                new PointF(x + size, y + size)  };
                            if (CanFill() && Brush.Enabled)
                                _G.FillPolygon(Brush.Brush, p);
                            _G.DrawPolygon(pp, p);
                            break;
                        }
                        case SOLRALIX_PLOT_SYMBOL.DIAMOND: {
                            p = new PointF[] {  new PointF(x - size, y),
                                                new PointF(x,        y - size),
                                                new PointF(x + size, y),
                                                new PointF(x,        y + size)  };
                            if (CanFill() && Brush.Enabled)
                                _G.FillPolygon(Brush.Brush, p);
                            _G.DrawPolygon(pp, p);
                            break;
                        }
                        case SOLRALIX_PLOT_SYMBOL.CROSS1: {
                            _G.DrawLine(pp, x - size, y + size, x + size, y - size);
                            _G.DrawLine(pp, x - size, y - size, x + size, y + size);
                            break;
                        }
                        case SOLRALIX_PLOT_SYMBOL.CROSS2: {
                            _G.DrawLine(pp, x - size, y, x + size, y);
                            _G.DrawLine(pp, x, y - size, x, y + size);
                            break;
                        }
                        case SOLRALIX_PLOT_SYMBOL.HOURGLASS: {
                            // The vertex order crosses diagonally, giving the two-triangle
                            // hourglass shape. The fill follows GDI+ polygon fill rules for a
                            // self-crossing path.
                            p = new PointF[] {  new PointF(x - size, y + size),
                                                new PointF(x + size, y - size),
                                                new PointF(x - size, y - size),
                                                new PointF(x + size, y + size)  };
                            if (CanFill() && Brush.Enabled)
                                _G.FillPolygon(Brush.Brush, p);
                            _G.DrawPolygon(pp, p);
                            break;
                        }
                        case SOLRALIX_PLOT_SYMBOL.BUTTERFLY: {
                            // This is the same crossing idea as HOURGLASS, but the order pairs the
                            // vertices so the lobes sit left and right.
                            p = new PointF[] {  new PointF(x - size, y + size),
                                                new PointF(x + size, y - size),
                                                new PointF(x + size, y + size),
                                                new PointF(x - size, y - size)  };
                            if (CanFill() && Brush.Enabled)
                                _G.FillPolygon(Brush.Brush, p);
                            _G.DrawPolygon(pp, p);
                            break;
                        }
                        default:
                            break;
                    }
                }
            } catch {

            }

            // The dash settings are restored after the catch, so an exception while drawing still
            // leaves the shared pen as it was found.
            if (dp != null)
                pp.DashPattern = dp;
            pp.DashStyle = ds;
        }
    }
}
