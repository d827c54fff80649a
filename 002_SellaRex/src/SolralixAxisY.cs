using System.IO;
using System.Drawing;
using SolralixSerializer;

//##############################################################################
namespace SellaRex
{
    /******************************************************************//**
     * <summary>
     *  SolralixGraph 에 y축을 그리기 위한 정보를 가지고 있는 메모리 관리 및
     *  x축, y축 함수 진행 방향을 정하는 기능을 구현한다.
     * </summary>
     * <remarks><ul>
     *  <li> Visible 화면에 그래프 그리기/그리지 않기
     *  <li> SolralixTickY Tick 그래프에 Y 눈금
     *  <li> SolralixAxis::AxisPen 축 그리기용 펜
     * </ul></remarks>
     *********************************************************************/
    public class SolralixAxisY : SolralixAxis
    {
        SolralixTickY m_Tick;

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다.
         * </summary>
         * <param name="parent">SolralixAxisY 멤버의 명칭을 저장하려 부모의 정보.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         * <seealso cref="SolralixSerializer::ISolralixSerializable::Save"/>
         *********************************************************************/
        public override void Save(object parent, TextWriter tw)
        {
            base.Save(parent, tw);
            m_Tick.Save(this, tw);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다
         *  SolralixAxisY::Save와 달리 자신의 첫해서도 저장한다.
         * </summary>
         * <param name="parent">SolralixAxisY 멤버의 명칭을 저장하려 부모의 정보.</param>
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
         *  자신의 눈금 정보, <c>SolralixTickY</c>를 반환한다.
         * </summary>
         * <value>자신의 눈금 정보, <c>SolralixTickY</c></value>
         *********************************************************************/
        public SolralixTickY Tick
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
        public SolralixAxisY()
        {
            m_Tick = new SolralixTickY(this);
            ObjectID = SOLRALIX_OBJECT.AXIS_Y;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  객체를 초기화한 후 SolralixGraph의 부모를 지정한다.
         * </summary>
         * <param name="parent"> y축의 부모, SolralixGraph</param>
         *********************************************************************/
        public SolralixAxisY(Solralix2D parent) : base (parent) {
            m_Tick = new SolralixTickY(this);
            ObjectID = SOLRALIX_OBJECT.AXIS_Y;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  v가 y축 축에 있는 점의 화면상에 위치상의 위치를 알아내는 함수.
         * </summary>
         * <param name="v">y축의 축에 있는 점.</param>
         * <returns> y축의 함수.</returns>
         *********************************************************************/
        public float PositionOnAxis(float v)
        {
            // The y direction is flipped, so the value Min maps to the bottom of the axis (origin
            // plus length) and larger values move upward.
            return AxisOrigin.Y + AxisLength - LengthOnAxis(v);
        }

        /******************************************************************//**
         * <summary>
         *  x와 y에 주어진 점에 눈금을 그린다.
         * </summary>
         * <param name="G">눈금을 그릴 그래픽 인스턴스.</param>
         * <param name="tickVal">눈금에 표기할 숫자.</param>
         * <param name="x">눈금의 x좌표.</param>
         * <param name="y">눈금의 y좌표.</param>
         *********************************************************************/
        private void DrawTick(SolralixGraphics G, float tickVal, float x, float y)
        {
            if (tickVal < Min)
                return;
            if (tickVal > Max)
                return;

            // The parent must be a SolralixGraph; otherwise D is null and the grid check throws.
            SolralixGraph D = Parent as SolralixGraph;

            if (D.GridPenH.Enabled) {
                Graphics _G = G.Graphics;

                float left = D.PlotArea.Left;
                float right = D.PlotArea.Right;

                // The horizontal grid line spans the full plot area width at the tick's y
                // position.
                _G.DrawLine(D.GridPenH.Pen, left, y, right, y);
            }
            Tick.Draw(G, tickVal, x, y);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  설정된 속성으로 y축을 그린다.
         * </summary>
         * <param name="G">그래프 선을 그릴 그래픽 인스턴스.</param>
         *********************************************************************/
        public void Draw(SolralixGraphics G)
        {
            Initialize();
            Width = Tick.TickLength;
            Height = AxisLength;
            // The tick column sits two thirds of the tick length to the left of the axis line.
            Left = AxisOrigin.X - Tick.TickLength * (2.0f / 3.0f);
            Top = AxisOrigin.Y;

            // Get Left & Width;
            float tickVal, tickPos;
            RectangleF r;
            float div;
            int i;
            
            float x = AxisOrigin.X - Tick.TickLength * (2.0f / 3.0f);
            //------------------------------------------------------------------
            if (Spans <= 0) {
                tickVal = (Min + Max) / 2.0f;
                tickPos = PositionOnAxis(tickVal);
                r = Tick.TickRectangle(G, tickVal, x, tickPos);
                if (Left > r.Left)
                    Left = r.Left;
                if (Top > r.Top)
                    Top = r.Top;
                if (Width < r.Width)
                    Width = r.Width;
                if (Height < r.Height)
                    Height = r.Height;
            } else {
                div = (RMax - RMin) / Spans;
                for (i = 0; i <= Spans; i++) {
                    tickVal = RMin + div * i;
                    tickPos = PositionOnAxis(tickVal);
                    if ((tickVal < Min) || (tickVal > Max))
                        continue;

                    r = Tick.TickRectangle(G, tickVal, x, tickPos);
                    if (Left > r.Left) 
                        Left = r.Left;
                    // When the bounds grow upward, Height grows by the same amount so the bottom
                    // edge stays fixed.
                    if (Top > r.Top) {
                        Height += Top - r.Top;
                        Top = r.Top;
                    }
                    if (Width < r.Width) 
                        Width = r.Width;
                    if (Bottom < r.Top + r.Height)      
                        Height += r.Top + r.Height - Bottom;
                }
            }
            //------------------------------------------------------------------
            base.Draw(G);

			// The axis line is drawn after base.Draw, so it sits on top of whatever the base
			// paints.
			G.Graphics.DrawLine(AxisPen.Pen, AxisOrigin.X, AxisOrigin.Y, AxisOrigin.X, AxisOrigin.Y + AxisLength);

            //------------------------------------------------------------------
            if (Spans <= 0) {
                tickVal = (Min + Max) / 2.0f;
                tickPos = PositionOnAxis(tickVal);
                DrawTick(G, tickVal, x, tickPos);
            } else {
                // This recomputes the same step as the measuring pass, so the ticks drawn match
                // the ticks measured.
                div = (RMax - RMin) / Spans;
                for (i = 0; i <= Spans; i++) {
                    tickVal = RMin + div * i;
                    tickPos = PositionOnAxis(tickVal);
                    DrawTick(G, tickVal, x, tickPos);
                }
            }
        }
    }
}
