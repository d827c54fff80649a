/*
 * Six sparse matrix classes share one pattern: general, upper-triangular and lower-triangular,
 * each in a double and a Complex form. Every constructor ORs a class-specific sparse flag into the
 * inherited m_type bits, and the sized constructors then call the inherited Initialize. Unary
 * minus clones the operand and negates the clone's storage through its m_gmsl handle. Scalar
 * multiply and divide pass a null first argument to _Array.Mul or _Array.Div and cast the returned
 * object back to the class. No operator here writes to its operand.
 */
namespace Sytator {
    using System.Numerics;

    /// <summary>
    /// 倍精度実数の疎行列を表現するクラスです。
    /// </summary>
    public class MatrixSparseGeneralDouble : _MatrixGeneralDouble {
        /// <summary>
        /// This constructor calls no Initialize, so rows and columns come from a later Initialize
        /// call on the new object.
        /// </summary>
        public MatrixSparseGeneralDouble()
            : base() {
            // The flag is combined with |= rather than assigned, so any type bits the base
            // constructor already placed in m_type stay set alongside FFSPARSE.
            this.m_type |= _Sytator.SYTATOR_TYPE.FFSPARSE;
        }

        public MatrixSparseGeneralDouble( int rows, int columns )
            : base() {
            // The flag is set before Initialize runs, so m_type already carries FFSPARSE when the
            // rows and columns are handed over.
            this.m_type |= _Sytator.SYTATOR_TYPE.FFSPARSE;
            Initialize( rows, columns );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static MatrixSparseGeneralDouble operator -( MatrixSparseGeneralDouble m ) {
            // Cloning first keeps the operand intact, because negating m.m_gmsl directly would
            // flip the signs in the caller's matrix. A null m throws NullReferenceException at the
            // Clone call.
            MatrixSparseGeneralDouble c = (MatrixSparseGeneralDouble)m.Clone();
            // The sign change works in place on the clone's storage handle, so c already holds -m
            // and only needs returning.
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 掛け算演算子（行列×スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseGeneralDouble operator *( MatrixSparseGeneralDouble v, double d ) {
            // With null as the first argument, _Array.Mul produces the result object itself. The
            // cast expects a MatrixSparseGeneralDouble back and throws InvalidCastException for
            // any other runtime type.
            return (MatrixSparseGeneralDouble)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×行列）です。v に d を掛けた結果を返します。
        /// </summary>
        public static MatrixSparseGeneralDouble operator *( double d, MatrixSparseGeneralDouble v ) {
            // The scalar is passed before the matrix, which keeps the operand order of d * v in
            // the call.
            return (MatrixSparseGeneralDouble)_Array.Mul( null, d, v );
        }

        /// <summary>
        /// 割り算演算子（行列÷スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseGeneralDouble operator /( MatrixSparseGeneralDouble v, double d ) {
            // This uses the same null-first-argument and cast pattern as the multiplication
            // operators, with _Array.Div doing the work.
            return (MatrixSparseGeneralDouble)_Array.Div( null, v, d );
        }
    } // <<Sytator.MatrixSparseGeneralDouble>>

    /// <summary>
    /// 複素数の疎行列を表現するクラスです。
    /// </summary>
    public class MatrixSparseGeneralComplex : _MatrixGeneralComplex {
        public MatrixSparseGeneralComplex()
            : base() {
            // This is the Complex counterpart of the double general constructor; only the flag
            // differs, FCSPARSE here.
            this.m_type |= _Sytator.SYTATOR_TYPE.FCSPARSE;
        }

        public MatrixSparseGeneralComplex( int rows, int columns )
            : base() {
            this.m_type |= _Sytator.SYTATOR_TYPE.FCSPARSE;
            // Rows and columns pass through unchanged, so new MatrixSparseGeneralComplex( 3, 5 )
            // calls Initialize( 3, 5 ).
            Initialize( rows, columns );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static MatrixSparseGeneralComplex operator -( MatrixSparseGeneralComplex m ) {
            MatrixSparseGeneralComplex c = (MatrixSparseGeneralComplex)m.Clone();
            // The clone from the previous step is the only object negated here; m keeps its
            // values.
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 掛け算演算子（行列×スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseGeneralComplex operator *( MatrixSparseGeneralComplex v, Complex d ) {
            // The scalar is a Complex, and the result is cast back to MatrixSparseGeneralComplex,
            // so a different returned type fails the cast.
            return (MatrixSparseGeneralComplex)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×行列）です。v に d を掛けた結果を返します。
        /// </summary>
        public static MatrixSparseGeneralComplex operator *( Complex d, MatrixSparseGeneralComplex v ) {
            // The Complex scalar goes first to match d * v.
            return (MatrixSparseGeneralComplex)_Array.Mul( null, d, v );
        }

        /// <summary>
        /// 割り算演算子（行列÷スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseGeneralComplex operator /( MatrixSparseGeneralComplex v, Complex d ) {
            return (MatrixSparseGeneralComplex)_Array.Div( null, v, d );
        }
    } // <<Sytator.MatrixSparseGeneralComplex>>

    /// <summary>
    /// 倍精度実数の上三角疎行列を表現するクラスです。
    /// </summary>
    public class MatrixSparseUpperTriangleDouble : _MatrixSquareDouble {
        public MatrixSparseUpperTriangleDouble()
            : base() {
            // The double upper-triangular class marks itself with TFSPARSE on top of the bits set
            // by its square base.
            this.m_type |= _Sytator.SYTATOR_TYPE.TFSPARSE;
        }

        /// <summary>
        /// A single size n describes a square matrix; this class has no row-and-column constructor.
        /// </summary>
        public MatrixSparseUpperTriangleDouble( int n )
            : base() {
            this.m_type |= _Sytator.SYTATOR_TYPE.TFSPARSE;
            // n is passed as both row and column count, so n = 4 asks Initialize for a 4 by 4
            // matrix.
            Initialize( n, n );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static MatrixSparseUpperTriangleDouble operator -( MatrixSparseUpperTriangleDouble m ) {
            MatrixSparseUpperTriangleDouble c = (MatrixSparseUpperTriangleDouble)m.Clone();
            // This negates the copy produced by Clone, so the result keeps the upper-triangular
            // class of the operand.
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 掛け算演算子（行列×スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseUpperTriangleDouble operator *( MatrixSparseUpperTriangleDouble v, double d ) {
            // The cast to MatrixSparseUpperTriangleDouble requires the object returned by
            // _Array.Mul to be of that class.
            return (MatrixSparseUpperTriangleDouble)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×行列）です。v に d を掛けた結果を返します。
        /// </summary>
        public static MatrixSparseUpperTriangleDouble operator *( double d, MatrixSparseUpperTriangleDouble v ) {
            // The operand order d, v is kept in the call for scalar-first multiplication.
            return (MatrixSparseUpperTriangleDouble)_Array.Mul( null, d, v );
        }

        /// <summary>
        /// 割り算演算子（行列÷スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseUpperTriangleDouble operator /( MatrixSparseUpperTriangleDouble v, double d ) {
            // The result of _Array.Div is cast back to the upper-triangular double class.
            return (MatrixSparseUpperTriangleDouble)_Array.Div( null, v, d );
        }
    } // <<Sytator.MatrixSparseUpperTriangleDouble>>

    /// <summary>
    /// 複素数の上三角疎行列を表現するクラスです。
    /// </summary>
    public class MatrixSparseUpperTriangleComplex : _MatrixSquareComplex {
        public MatrixSparseUpperTriangleComplex()
            : base() {
            // The Complex upper-triangular class uses TCSPARSE as its flag.
            this.m_type |= _Sytator.SYTATOR_TYPE.TCSPARSE;
        }

        public MatrixSparseUpperTriangleComplex( int n )
            : base() {
            this.m_type |= _Sytator.SYTATOR_TYPE.TCSPARSE;
            // Both dimensions come from n, so n = 2 gives a 2 by 2 request to Initialize.
            Initialize( n, n );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static MatrixSparseUpperTriangleComplex operator -( MatrixSparseUpperTriangleComplex m ) {
            MatrixSparseUpperTriangleComplex c = (MatrixSparseUpperTriangleComplex)m.Clone();
            // The negation acts on the clone's handle, leaving m unchanged.
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 掛け算演算子（行列×スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseUpperTriangleComplex operator *( MatrixSparseUpperTriangleComplex v, Complex d ) {
            // The Complex scalar multiplies through _Array.Mul, and the result is cast back to
            // MatrixSparseUpperTriangleComplex.
            return (MatrixSparseUpperTriangleComplex)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×行列）です。v に d を掛けた結果を返します。
        /// </summary>
        public static MatrixSparseUpperTriangleComplex operator *( Complex d, MatrixSparseUpperTriangleComplex v ) {
            // The scalar is placed before the matrix to mirror d * v.
            return (MatrixSparseUpperTriangleComplex)_Array.Mul( null, d, v );
        }

        /// <summary>
        /// 割り算演算子（行列÷スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseUpperTriangleComplex operator /( MatrixSparseUpperTriangleComplex v, Complex d ) {
            return (MatrixSparseUpperTriangleComplex)_Array.Div( null, v, d );
        }
    } // <<Sytator.MatrixSparseUpperTriangleComplex>>

    /// <summary>
    /// 倍精度実数の下三角疎行列を表現するクラスです。
    /// </summary>
    public class MatrixSparseLowerTriangleDouble : _MatrixSquareDouble {
        public MatrixSparseLowerTriangleDouble()
            : base() {
            // The double lower-triangular class uses TLSPARSE as its flag.
            this.m_type |= _Sytator.SYTATOR_TYPE.TLSPARSE;
        }

        public MatrixSparseLowerTriangleDouble( int n )
            : base() {
            this.m_type |= _Sytator.SYTATOR_TYPE.TLSPARSE;
            // Rows equal columns equal n, so the lower-triangular shape is always requested as
            // square.
            Initialize( n, n );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static MatrixSparseLowerTriangleDouble operator -( MatrixSparseLowerTriangleDouble m ) {
            MatrixSparseLowerTriangleDouble c = (MatrixSparseLowerTriangleDouble)m.Clone();
            // Clone-then-negate keeps the caller's lower-triangular matrix unchanged.
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 掛け算演算子（行列×スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseLowerTriangleDouble operator *( MatrixSparseLowerTriangleDouble v, double d ) {
            return (MatrixSparseLowerTriangleDouble)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×行列）です。v に d を掛けた結果を返します。
        /// </summary>
        public static MatrixSparseLowerTriangleDouble operator *( double d, MatrixSparseLowerTriangleDouble v ) {
            // This follows the scalar-first order, and the result is cast to
            // MatrixSparseLowerTriangleDouble.
            return (MatrixSparseLowerTriangleDouble)_Array.Mul( null, d, v );
        }

        /// <summary>
        /// 割り算演算子（行列÷スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseLowerTriangleDouble operator /( MatrixSparseLowerTriangleDouble v, double d ) {
            // Division goes through _Array.Div with a null first argument, and the returned object
            // is cast to this class.
            return (MatrixSparseLowerTriangleDouble)_Array.Div( null, v, d );
        }
    } // <<Sytator.MatrixSparseLowerTriangleDouble>>

    /// <summary>
    /// 複素数の下三角疎行列を表現するクラスです。
    /// </summary>
    public class MatrixSparseLowerTriangleComplex : _MatrixSquareComplex {
        public MatrixSparseLowerTriangleComplex()
            : base() {
            // The Complex lower-triangular class marks itself with TLCSPARSE.
            this.m_type |= _Sytator.SYTATOR_TYPE.TLCSPARSE;
        }

        public MatrixSparseLowerTriangleComplex( int n )
            : base() {
            this.m_type |= _Sytator.SYTATOR_TYPE.TLCSPARSE;
            // n fills both dimensions; for example, n = 3 calls Initialize( 3, 3 ).
            Initialize( n, n );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static MatrixSparseLowerTriangleComplex operator -( MatrixSparseLowerTriangleComplex m ) {
            MatrixSparseLowerTriangleComplex c = (MatrixSparseLowerTriangleComplex)m.Clone();
            // Only the clone c is negated before it is returned.
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 掛け算演算子（行列×スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseLowerTriangleComplex operator *( MatrixSparseLowerTriangleComplex v, Complex d ) {
            // The result from _Array.Mul must be a MatrixSparseLowerTriangleComplex for the cast
            // to succeed.
            return (MatrixSparseLowerTriangleComplex)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×行列）です。v に d を掛けた結果を返します。
        /// </summary>
        public static MatrixSparseLowerTriangleComplex operator *( Complex d, MatrixSparseLowerTriangleComplex v ) {
            // The Complex scalar comes first, matching the operator's operand order.
            return (MatrixSparseLowerTriangleComplex)_Array.Mul( null, d, v );
        }

        /// <summary>
        /// 割り算演算子（行列÷スカラー）です。
        /// </summary>
        /// <param name="v">行列（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しい行列として返します。引数の行列は変更されません。</remarks>
        public static MatrixSparseLowerTriangleComplex operator /( MatrixSparseLowerTriangleComplex v, Complex d ) {
            // This is the last scalar operator: _Array.Div builds the quotient, and the cast
            // returns it as MatrixSparseLowerTriangleComplex.
            return (MatrixSparseLowerTriangleComplex)_Array.Div( null, v, d );
        }
    } // <<Sytator.MatrixSparseLowerTriangleComplex>>
} // <<Sytator>>
