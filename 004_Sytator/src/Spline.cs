using System;

namespace Sytator
{
	/// <summary>
	/// スプラインで内挿する場合の方法を規定するクラスの MustInherit の基本
	/// </summary>
	public abstract class _Spline
	{
		/// <summary>
		/// スプライン時の型
		/// </summary>
		/// <value>
		/// 0 ならステップワイズ型、1 なら線形スプライン、2 なら二次スプライン、3 なら三次スプライン。
		/// </value>
		public Int32 Order
		{
			get { return m_order; }
			internal set { m_order = value; }
		}
		/// <summary>
		/// Defaults to linear; each subclass constructor sets its own order.
		/// </summary>
		internal Int32 m_order = 1;
	}
	/// <summary>
	/// ステップワイズ型のスプラインを実現するクラス
	/// </summary>
	public class SplineStepWise : _Spline
	{
		/// <summary>
		/// ステップワイズ型の関数の中で与えられた従属変数データがどの区間に含まれるかを規定する列挙型変数
		/// </summary>
		public enum INCLUDED_EDGE
		{
			/// <summary>右辺の座標値が含まれる区間とみなす</summary>
			RIGHT = 8,
			/// <summary>左辺の座標値が含まれる区間とみなす</summary>
			LEFT = 7,
		}

		/// <summary>
		/// The enum values 7 and 8 are the settings the interpolation reads, not positions.
		/// </summary>
		private INCLUDED_EDGE m_type = INCLUDED_EDGE.LEFT;
		/// <summary>
		/// スプライン時の型をステップワイズ型に設定するコンストラクタ
		/// </summary>
		public SplineStepWise() { m_order = 0; }
		/// <summary>
		/// ステップワイズ型の関数の中で、与えられた従属変数データがどの区間に含まれるかを規定する
		/// </summary>
		public INCLUDED_EDGE IncludedEdge
		{
			get { return m_type; }
			set { m_type = value; }
		}
	}
	/// <summary>
	/// 線形スプラインを実現するクラス
	/// </summary>
	public class SplineLinear : _Spline
	{
		/// <summary>
		/// スプライン時の型を線形スプライン型に設定するコンストラクタ
		/// </summary>
		public SplineLinear() { m_order = 1; }
	}
	/// <summary>
	/// 二次スプラインを実現するクラス
	/// </summary>
	public class SplineQuadratic : _Spline
	{
		/// <summary>
		/// Left at 0.0 until set.
		/// </summary>
		private double m_boundary_value;
		/// <summary>
		/// スプライン時の型を二次スプライン型に設定するコンストラクタ
		/// </summary>
		public SplineQuadratic() { m_order = 2; }
		/// <summary>
		/// 二次スプラインのための境界条件を表す領域
		/// </summary>
		public double BoundaryValue
		{
			get { return m_boundary_value; }
			set { m_boundary_value = value; }
		}
	}
	/// <summary>
	/// 三次スプラインをを実現するクラス
	/// </summary>
	public class SplineCubic : _Spline
	{
		/// <summary>
		/// スプライン時の型
		/// </summary>
		internal enum SPLINE_TYPE
		{
			/// <summary>自然スプライン</summary>
			NATURAL = 2,
			/// <summary>BESSEL スプライン</summary>
			BESSEL = 4,
			/// <summary>Akima スプライン</summary>
			AKIMA = 5
		}
		/// <summary>
		/// 境界条件の複数の組み合わせを表す定数
		/// </summary>
		[Flags()]
		public enum BOUNDARY_CONDITION
		{
			/// <summary>NOT A KNOT</summary>
			NOT_A_KNOT = 1,
			/// <summary>自然スプライン（左端と右端で、三次導関数がゼロ）</summary>
			FREE_END = 2,
			/// <summary>左端で一次導関数が指定された値</summary>
			LEFT_1ST_DERIVATIVE = 4,
			/// <summary>右端で一次導関数が指定された値</summary>
			RIGHT_1ST_DERIVATIVE = 8,
			/// <summary>左端で二次導関数が指定された値</summary>
			LEFT_2ND_DERIVATIVE = 16,
			/// <summary>右端で二次導関数が指定された値</summary>
			RIGHT_2ND_DERIVATIVE = 32,
			/// <summary>左端と右端の境界条件を同じにする周期境界（左端の導関数と右端の導関数が一致）</summary>
			PERIODIC = 64
		}
		/// <summary>
		/// 左端または右端の導関数が指定された値であるときの境界条件を指定する定数
		/// </summary>
		public enum EDGE_BOUNDARY_CONDITION
		{
			/// <summary>境界に一次導関数が指定される</summary>
			FIRST_DERIVATIVE = 4,
			/// <summary>境界に二次導関数が指定される</summary>
			SECOND_DERIVATIVE = 8
		}
		/// <summary>
		/// スプライン境界条件を一つ設定する名前
		/// </summary>
		public enum SINGLE_BOUNDARY_CONDITION
		{
			/// <summary>NOT A KNOT</summary>
			NOT_A_KNOT = BOUNDARY_CONDITION.NOT_A_KNOT,
			/// <summary>自然スプライン（左端と右端で、三次導関数がゼロ）</summary>
			FREE_END = BOUNDARY_CONDITION.FREE_END,
			/// <summary>左端と右端の境界条件を同じにする周期境界（左端の導関数と右端の導関数が一致）</summary>
			PERIODIC = BOUNDARY_CONDITION.PERIODIC
		}

		/// <summary>
		/// Cubic splines start as natural with free ends.
		/// </summary>
		private SPLINE_TYPE m_type = SPLINE_TYPE.NATURAL;
		private BOUNDARY_CONDITION m_cond = BOUNDARY_CONDITION.FREE_END;
		private double m_leftv;
		private double m_rightv;

		/// <summary>
		/// 境界条件をまとめて設定する
		/// </summary>
		/// <param name="c">境界条件</param>
		/// <returns>正常に設定されたら true、失敗して境界条件がそのままなら false</returns>
		public bool SetBoundaryCondition(SINGLE_BOUNDARY_CONDITION c)
		{
			// Only the three combined conditions are accepted; any other value leaves the current
			// condition unchanged.
			if (c == SINGLE_BOUNDARY_CONDITION.FREE_END || c == SINGLE_BOUNDARY_CONDITION.NOT_A_KNOT || c == SINGLE_BOUNDARY_CONDITION.PERIODIC)
			{
				m_cond = (BOUNDARY_CONDITION)c;
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// 境界条件を別々に設定する（下限値か上限値の指定は、SetBoundaryCondition を用いる）
		/// </summary>
		/// <param name="l">左境界条件</param>
		/// <param name="r">右境界条件</param>
		/// <returns>正常に設定されたら true、失敗して境界条件がそのままなら false</returns>
		internal bool SetBoundaryCondition(EDGE_BOUNDARY_CONDITION l, EDGE_BOUNDARY_CONDITION r)
		{
			// Both edges must map to a derivative flag, or the method returns false with m_cond
			// unchanged; e.g. first on the left and second on the right gives LEFT_1ST_DERIVATIVE
			// | RIGHT_2ND_DERIVATIVE = 36.
			BOUNDARY_CONDITION left = (BOUNDARY_CONDITION)0, right = (BOUNDARY_CONDITION)0;
			if (l == EDGE_BOUNDARY_CONDITION.FIRST_DERIVATIVE)
				left = BOUNDARY_CONDITION.LEFT_1ST_DERIVATIVE;
			if (l == EDGE_BOUNDARY_CONDITION.SECOND_DERIVATIVE)
				left = BOUNDARY_CONDITION.LEFT_2ND_DERIVATIVE;
			if (left == 0) return false;
			if (r == EDGE_BOUNDARY_CONDITION.FIRST_DERIVATIVE)
				right = BOUNDARY_CONDITION.RIGHT_1ST_DERIVATIVE;
			if (r == EDGE_BOUNDARY_CONDITION.SECOND_DERIVATIVE)
				right = BOUNDARY_CONDITION.RIGHT_2ND_DERIVATIVE;
			if (right == 0) return false;
			m_cond = right | left;
			return true;
		}
		/// <summary>
		/// 境界条件を別々に設定する（下限値か上限値の指定も同時に行う）
		/// </summary>
		/// <param name="l">左境界条件</param>
		/// <param name="lval">左境界値</param>
		/// <param name="r">右境界条件</param>
		/// <param name="rval">右境界値</param>
		/// <returns>正常に設定されたら true、失敗して境界条件がそのままなら false</returns>
		public bool SetBoundaryCondition(EDGE_BOUNDARY_CONDITION l, double lval, EDGE_BOUNDARY_CONDITION r, double rval)
		{
			bool ret = SetBoundaryCondition(l, r);
			// Boundary values are stored only once the conditions are accepted, so a failed call
			// changes nothing.
			if (!ret) return ret;
			LeftBoundaryValue = lval;
			RightBoundaryValue = rval;
			return true;
		}
		/// <summary>
		/// スプライン時の型を三次スプライン型に設定するコンストラクタ
		/// </summary>
		public SplineCubic()
		{
			m_order = 3;
		}
		internal SPLINE_TYPE SplineType
		{
			get { return m_type; }
			set { m_type = value; }
		}
		/// <summary>
		/// 自然スプライン以外の三次スプラインで境界条件を複数指定して三次スプラインを現す場合に使用する
		/// </summary>
		public BOUNDARY_CONDITION BoundaryCondition
		{
			// Read only; it changes only through the SetBoundaryCondition overloads.
			get { return m_cond; }
		}
		/// <summary>
		/// 境界条件で指定された使用される列の左境界値
		/// </summary>
		public double LeftBoundaryValue
		{
			get { return m_leftv; }
			set { m_leftv = value; }
		}
		/// <summary>
		/// 境界条件で指定された使用される列の右境界値
		/// </summary>
		public double RightBoundaryValue
		{
			get { return m_rightv; }
			set { m_rightv = value; }
		}
	}
}
