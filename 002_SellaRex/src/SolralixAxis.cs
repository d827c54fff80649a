using System.IO;
using System.Drawing;
using SolralixSerializer;

//##############################################################################
namespace SellaRex
{
    /******************************************************************//**
     * <summary>
     *  SolralixAxisX, SolralixAxisY의 기본 클래스로서 선 그리기용 펜, 메모리 관리,
     *  화면 그림 및 x, y축 선의 연속성을 유지하는 기능을 구분한다.
     * </summary>
     * <remarks><ul>
     *  <li> Visible 그래프 활성화/비활성화
     *  <li> AxisPen 축 그리기용 펜
     * </ul></remarks>
     *********************************************************************/
    public class SolralixAxis : Solralix2D
    {
        /******************************************************************//**
         * :SolralixAxisY::m_AxisPen SolralixAxis::AxisPen을 위한 멤버 변수.
         *********************************************************************/
        private SolralixPen m_AxisPen;

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  객체를 초기화 하기 위한 멤버 변수에 기본 값을 대입한다.
         * </summary>
         *********************************************************************/
        public SolralixAxis()
        {
            // New axes get a thin 0.2 pen instead of SolralixPen's own lazy default.
            m_AxisPen = new SolralixPen();
            m_AxisPen.Pen.Width = 0.2f;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  객체를 초기화한 후 SolralixGraph의 부모를 지정한다.
         * </summary>
         *********************************************************************/
        public SolralixAxis(Solralix2D parent) : base(parent) {
            // Both constructors must keep the same pen defaults, so the axis looks the same
            // whichever constructor created it.
            m_AxisPen = new SolralixPen();
            m_AxisPen.Pen.Width = 0.2f;
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다.
         * </summary>
         * <param name="parent">파일에 쓸 때 부모의 명칭.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         *********************************************************************/
        public override void Save(object parent, TextWriter tw)
        {
            // The axis pen is written after the base state. Restore reads in the same order, so
            // the two must change together.
            base.Save(parent, tw);
            m_AxisPen.Save(parent, tw);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  자신의 멤버 변수 값을 tw에 연결된 텍스트 파일에 저장한다
         *  <c>SolralixAxis::Save</c>와 달리 자신의 첫해서도 저장한다.
         * </summary>
         * <param name="parent">파일에 쓸 때 부모의 명칭.</param>
         * <param name="tw">자신의 정보를 연결할 TextWriter</param>
         *********************************************************************/
        public override void SaveContents(object parent, TextWriter tw)
        {
            base.SaveContents(parent, tw);
            m_AxisPen.SaveContents(parent, tw);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  tr에 연결된 텍스트 파일의 정보로 자신의 멤버 변수를 설정한다.
         * </summary>
         * <param name="parent">파일에서 읽을 때 부모의 명칭.</param>
         * <param name="tr">자신의 정보를 연결한 TextReader</param>
         *********************************************************************/
        public override void Restore(object parent, TextReader tr)
        {
            base.Restore(parent, tr);
            m_AxisPen.Restore(parent, tr);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  tr에 연결된 텍스트 파일의 정보로 자신의 멤버 변수를 설정한다.
         * </summary>
         * <param name="parent">파일에서 읽을 때 부모의 명칭.</param>
         * <param name="tr">자신의 정보를 연결한 TextReader</param>
         *********************************************************************/
        public override void RestoreContents(object parent, TextReader tr)
        {
            base.RestoreContents(parent, tr);
            m_AxisPen.RestoreContents(parent, tr);
        }

        //==============================================================================
        /******************************************************************//**
         * <summary>
         *  SolralixGraphics::DrawAxis에서 축인 x, y축을 그리기 위한 펜, SolralixPen을
         *  설정하거나 반환한다.
         * </summary>
         * <value>선 그리기용 펜, SolralixPen</value>
         *********************************************************************/
        public SolralixPen AxisPen
        {
            get
            {
                return m_AxisPen;
            }

            set
            {
                // Unlike the symbol's setter, null is accepted here, and a null pen makes the Draw
                // methods that use AxisPen.Pen throw.
                m_AxisPen = value;
            }
        }
    }
}
