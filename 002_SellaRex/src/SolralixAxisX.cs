using System.IO;
using System.Drawing;
using SolralixSerializer;

//##############################################################################
namespace SellaRex
{
    /******************************************************************//**
     * <summary>
     *  SolralixGraph 에 x축을 그리기 위한 정보를 가지고 있는 메모리 관리 및
     *  x축, y축 함수 진행 방향을 정하는 기능을 구현한다.
     * </summary>
     * <remarks><ul>
     *  <li> Visible 화면에 그래프 그리기/그리지 않기
     *  <li> SolralixTickX Tick 그래프에 X 눈금
     *  <li> SolralixAxis::AxisPen 축 그리기용 펜
     * </ul></remarks>
     *********************************************************************/
    public class SolralixAxisX : SolralixAxis
    {
        private SolralixTickX m_Tick;

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다.
         * </summary>
         * <param name="parent">SolralixAxisX 멤버의 명칭을 저장하려 부모의 정보.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::Save"/>
         *********************************************************************/
        public override void Save(object parent, TextWriter tw)
        {
            base.Save(parent, tw);
            // The tick is saved with this axis as its parent rather than the caller's parent, so
            // the tick's record names belong to the axis.
            m_Tick.Save(this, tw);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다
         *  SolralixAxisY::Save와 달리 자신의 첫해서도 저장한다.
         * </summary>
         * <param name="parent">SolralixAxisX 멤버의 명칭을 저장하려 부모의 정보.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::SaveContents"/>
         *********************************************************************/
        public override void SaveContents(object parent, TextWriter tw)
        {
            base.SaveContents(parent, tw);
            m_Tick.SaveContents(this, tw);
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
            m_Tick.Restore(this, tr);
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
            m_Tick.RestoreContents(this, tr);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 눈금 정보, <c>SolralixTickX</c>를 반환한다.
         * </summary>
         * <value>자신의 눈금 정보, <c>SolralixTickX</c></value>
         *********************************************************************/
        public SolralixTickX Tick
        {
            get
            {
                return m_Tick;
            }
        }
        
        /******************************************************************//**
         * <summary>
         *  <c>Paren<c/>를 지정하지 않은 상태로 객체를 초기화한다.
         * </summary>
         *********************************************************************/
        public SolralixAxisX()
        {
            // The tick is built with this axis as its owner, so tick drawing can reach the axis
            // range and origin.
            m_Tick = new SolralixTickX(this);
            ObjectID = SOLRALIX_OBJECT.AXIS_X;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  객체를 초기화한 후 SolralixGraph의 부모를 지정한다.
         * </summary>
         * <param name="parent"> x축의 부모, SolralixGraph</param>
         *********************************************************************/
        public SolralixAxisX(Solralix2D parent) : base (parent) {
            m_Tick = new SolralixTickX(this);
            ObjectID = SOLRALIX_OBJECT.AXIS_X;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  v가 x축 축에 있는 점의 화면상에 위치상의 위치를 알아내는 함수.
         * </summary>
         * <param name="v">x축의 축에 있는 점.</param>
         * <returns> x축의 함수.</returns>
         *********************************************************************/
        public float PositionOnAxis(float v)
        {
            // This maps a value to an x pixel offset from the origin; x grows left to right with
            // the value.
            return AxisOrigin.X + LengthOnAxis(v);
        }

        /******************************************************************//**
         * <summary>
         *  눈금을 그린다.
         * </summary>
         * <param name="G">눈금을 그릴 그래픽 인스턴스.</param>
         * <param name="tickVal">눈금에 표기할 숫자.</param>
         * <param name="x">눈금의 x좌표.</param>
         * <param name="y">눈금의 y좌표.</param>
         *********************************************************************/
        private void DrawTick(SolralixGraphics G, float tickVal, float x, float y)
        {
            // Tick values outside Min..Max are dropped, so a rounded range wider than the data
            // gets no ticks or grid lines beyond it.
            if (tickVal < Min)
                return;
            if (tickVal > Max)
                return;

            // The parent must be a SolralixGraph. Any other parent makes D null, and the grid check
            // throws.
            SolralixGraph D = Parent as SolralixGraph;

            if (D.GridPenV.Enabled) {
                Graphics _G = G.Graphics;
                float top = D.PlotArea.Top;
                float bottom = D.PlotArea.Bottom;
                // The vertical grid line spans the full plot area height at the tick's x position.
                _G.DrawLine(D.GridPenV.Pen, x, top, x, bottom);
            }
            Tick.Draw(G, tickVal, x, y);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  설정된 속성으로 x축을 그린다.
         * </summary>
         * <param name="G">그래프 선을 그릴 그래픽 인스턴스.</param>
         *********************************************************************/
        public void Draw(SolralixGraphics G)
        {
            // The first pass only measures. It grows the axis bounds to include every tick label
            // rectangle before anything is painted.
            Initialize();
            Height = Tick.TickLength;
            Width = AxisLength;
            Left = AxisOrigin.X;
            // The tick baseline sits one third of the tick length above the axis line.
            Top = AxisOrigin.Y - Tick.TickLength / 3.0f;

            float y = AxisOrigin.Y - Tick.TickLength / 3.0f;
            float tickVal, tickPos;
            RectangleF r;
            float div;
            int i;
            //------------------------------------------------------------------
            if (Spans <= 0) {
                tickVal = (Min + Max) / 2.0f;
                tickPos = PositionOnAxis(tickVal);
                r = Tick.TickRectangle(G, tickVal, tickPos, y);
                if (Left > r.Left)
                    Left = r.Left;
                if (Top > r.Top)
                    Top = r.Top;
                if (Width < r.Width)
                    Width = r.Width;
                if (Height < r.Height)
                    Height = r.Height;
            } else {
                // div is the tick step. For RMin 0, RMax 10 and Spans 5 it is 2, giving Spans+1
                // ticks: 0, 2, 4, 6, 8 and 10.
                div = (RMax - RMin) / Spans;
                for (i = 0; i <= Spans; i++) {
                    tickVal = RMin + div * i;
                    if ((tickVal < Min) || (tickVal > Max))
                        continue;

                    tickPos = PositionOnAxis(tickVal);
                    r = Tick.TickRectangle(G, tickVal, tickPos, y);
                    // When the bounds grow to the left, Width grows by the same amount so the
                    // right edge stays where it was.
                    if (Left > r.Left) {
                        Width += Left - r.Left;
                        Left = r.Left;
                    }                                             
                    if (Top > r.Top)                              
                        Top = r.Top;                                    
                    if (Right < r.Left + r.Width)                 
                        Width += r.Left + r.Width - Right;        
                    if (Height < r.Height)                        
                        Height = r.Height;
                }                                                 
            }
            //------------------------------------------------------------------
            base.Draw(G);

			G.Graphics.DrawLine(AxisPen.Pen, AxisOrigin.X, AxisOrigin.Y, AxisOrigin.X + AxisLength, AxisOrigin.Y);

            //------------------------------------------------------------------
            if (Spans <= 0) {
                tickVal = (Min + Max) / 2.0f;
                tickPos = PositionOnAxis(tickVal);
                DrawTick(G, tickVal, tickPos, y);
            } else {
                // The same tick sequence as the measuring pass must be produced here, or the
                // labels would fall outside the measured bounds.
                div = (RMax - RMin) / Spans;
                for (i = 0; i <= Spans; i++) {
                    tickVal = RMin + div * i;
                    tickPos = PositionOnAxis(tickVal);
                    DrawTick(G, tickVal, tickPos, y);
                }
            }
        }
    }
}
