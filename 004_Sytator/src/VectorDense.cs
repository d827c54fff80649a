namespace Sytator {
    using System.Numerics;

    #region Compressed Objects

    /// <summary>
    /// 密ベクトルクラスです。
    /// </summary>
    public class VectorDenseComplex : _VectorComplex {
        /// <summary>
        /// Leaves the vector without storage. Initialize must be called once before the vector is
        /// used, and it cannot be called again after that.
        /// </summary>
        public VectorDenseComplex() : base() {
        }

        /// <summary>
        /// Allocates storage for n elements at once. n must be positive, or Initialize throws.
        /// </summary>
        public VectorDenseComplex( int n )
            : base() {
            Initialize( n );
        }

        /// <summary>
        /// Builds a vector of the same length as the array and copies every element across. A null
        /// array fails on reading Length. An empty array reaches Initialize with zero and throws
        /// the size error.
        /// </summary>
        public VectorDenseComplex( Complex[] v )
            : base() {
            int n = v.Length;
            Initialize( n );

            // The indexer counts from the library-wide index base, not from zero. Array element i
            // goes to position ibs + i. For example, with a base of 1 and a three-element array,
            // the vector positions are 1, 2 and 3.
            int ibs = (int)_Sytator.IndexBase;

            // The copy runs over the array length n, which is also the allocated length, so every
            // vector position is written exactly once.
            for ( int i = 0; i < n; i++ ) {
                this[ ibs + i ] = v[ i ];
            }
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static VectorDenseComplex operator -( VectorDenseComplex v ) {
            // Negation works on a clone so that the operand keeps its values. The clone owns its
            // own handle, and only that handle is negated in place.
            VectorDenseComplex c = (VectorDenseComplex)v.Clone();
            // Negates the clone's storage in place. The handle passed here belongs to the clone,
            // never to the operand v.
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 指定した 要素数 でこのベクトル構造体を初期化します。
        /// ベクトルは再作成できません。再作成する場合は、新規にベクトル構造体を構築してください。
        /// </summary>
        public void Initialize( int n ) {
            // Zero and negative sizes are rejected before anything is allocated, so an object that
            // fails here stays unallocated.
            if ( n <= 0 ) {
                MException.Throw( gErrSize );
            }

            // A nonzero handle means storage already exists. Allocating again would replace the
            // existing storage, so a second call always throws instead. To change the size, build
            // a new vector.
            if ( m_gmsl != 0 ) {
                MException.Throw( "ベクトルは再作成できません。" );
            }

            // Only the first size argument is used for a vector. The other size slots are zero,
            // and the type tag marks this storage as a dense complex vector.
            SytatorAllocMemory( n, 0, 0, 0, 0, _Sytator.SYTATOR_TYPE.VDC );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×スカラー）です。
        /// </summary>
        /// <param name="v">ベクトル（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しいベクトルとして返します。引数のベクトルは変更されません。</remarks>
        public static VectorDenseComplex operator *( VectorDenseComplex v, Complex d ) {
            // A null first argument asks for a new result object, so v is left unchanged. The
            // result is cast back to this class.
            return (VectorDenseComplex)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×ベクトル）です。v に d を掛けた結果を返します。
        /// </summary>
        public static VectorDenseComplex operator *( Complex d, VectorDenseComplex v ) {
            // Scalar-times-vector forwards with the vector first, in the same order as the
            // vector-times-scalar operator above. Both orders therefore give the same result.
            return (VectorDenseComplex)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 割り算演算子（ベクトル÷スカラー）です。
        /// </summary>
        /// <param name="v">ベクトル（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しいベクトルとして返します。引数のベクトルは変更されません。</remarks>
        public static VectorDenseComplex operator /( VectorDenseComplex v, Complex d ) {
            // The result goes into a new object, and v is left unchanged. Division by a zero
            // scalar is not checked here, so that case is left to _Array.Div.
            return (VectorDenseComplex)_Array.Div( null, v, d );
        }

        /// <summary>
        /// 足し算演算子です。c = a + b を計算します。
        /// </summary>
        public static VectorDenseComplex operator +( VectorDenseComplex a, VectorDenseComplex b ) {
            // A null destination makes _Vector.Add create the result vector. The sum of two dense
            // vectors is returned as a dense vector.
            return _Vector.Add( null, a, b );
        }

        /// <summary>
        /// 足し算演算子です。c = a + b を計算します。
        /// </summary>
        public static VectorDenseComplex operator +( VectorDenseComplex a, VectorSparseComplex b ) {
            // This mixed dense-plus-sparse sum is returned as a dense vector.
            return _Vector.Add( null, a, b );
        }

        /// <summary>
        /// 足し算演算子です。c = a + b を計算します。
        /// </summary>
        public static VectorDenseComplex operator +( VectorSparseComplex a, VectorDenseComplex b ) {
            // The sparse operand comes first here. The operands are passed in the same order they
            // are written, and the result is still dense.
            return _Vector.Add( null, a, b );
        }

        /// <summary>
        /// 引き算演算子です。c = a - b を計算します。
        /// </summary>
        public static VectorDenseComplex operator -( VectorDenseComplex a, VectorDenseComplex b ) {
            // The operands are passed in their written order, so the result is a minus b and not b
            // minus a.
            return _Vector.Sub( null, a, b );
        }

        /// <summary>
        /// 引き算演算子です。c = a - b を計算します。
        /// </summary>
        public static VectorDenseComplex operator -( VectorDenseComplex a, VectorSparseComplex b ) {
            // The sparse operand is subtracted from the dense one, and the result is dense.
            return _Vector.Sub( null, a, b );
        }

        /// <summary>
        /// 引き算演算子です。c = a - b を計算します。
        /// </summary>
        public static VectorDenseComplex operator -( VectorSparseComplex a, VectorDenseComplex b ) {
            // The dense operand is subtracted from the sparse one, and the result is still a dense
            // vector.
            return _Vector.Sub( null, a, b );
        }

        /// <summary>
        /// 内積演算子です。内積 ⟨a, b⟩ を a*b で計算します。
        /// </summary>
        public static Complex operator *( VectorDenseComplex a, VectorDenseComplex b ) {
            // The complex inner product passes false as the third argument to IMul. The double
            // overloads do not pass this argument. Keep it when adding new complex overloads so
            // they match the existing ones.
            return _Vector.IMul( a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseGeneralComplex a, VectorDenseComplex b ) {
            // Matrix-times-vector with a null destination, so a new dense vector is returned. The
            // complex overloads pass false as the last argument, just as the inner products do.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseGeneralComplex a, VectorDenseComplex b ) {
            // Sparse general matrix times dense vector. The result is dense, the same as for the
            // dense matrix overloads.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseBandComplex a, VectorDenseComplex b ) {
            // Band matrix times dense vector. The call has the same shape as the other matrix
            // overloads.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseSymmetricComplex a, VectorDenseComplex b ) {
            // Symmetric complex matrix times dense vector. The result is a new dense vector.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseSymmetricComplex a, VectorDenseComplex b ) {
            // Sparse symmetric matrix times dense vector. The result is a new dense vector.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseHermite a, VectorDenseComplex b ) {
            // Hermitian matrix times dense vector. The matrix is passed first, matching the
            // written order a * b.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseHermite a, VectorDenseComplex b ) {
            // Sparse Hermitian matrix times dense vector. The result is a new dense vector.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseUpperTriangleComplex a, VectorDenseComplex b ) {
            // Upper triangular matrix times dense vector. The result is a new dense vector.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseUpperTriangleComplex a, VectorDenseComplex b ) {
            // Sparse upper triangular matrix times dense vector. The result is a new dense vector.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseLowerTriangleComplex a, VectorDenseComplex b ) {
            // Lower triangular matrix times dense vector. The result is a new dense vector.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseLowerTriangleComplex a, VectorDenseComplex b ) {
            // Sparse lower triangular matrix times dense vector. The result is a new dense vector.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixDenseGeneralComplex a ) {
            // Vector-times-matrix. Here the vector parameter is named b and the matrix a, and they
            // are passed as (b, a), so the vector stays the left operand. Swapping them would call
            // the matrix-times-vector form instead.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixSparseGeneralComplex a ) {
            // The vector is the left operand and is passed first. The result is a new dense
            // vector.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixDenseBandComplex a ) {
            // The vector is the left operand of the band matrix and is passed first.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixDenseSymmetricComplex a ) {
            // The vector is passed first, matching the written order b * a.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixSparseSymmetricComplex a ) {
            // The vector is passed first, matching the written order b * a.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixDenseHermite a ) {
            // The vector is passed first. The result is a new dense vector.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixSparseHermite a ) {
            // The vector is passed first. The result is a new dense vector.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixDenseUpperTriangleComplex a ) {
            // The vector is passed first, so the product is taken with the vector on the left of
            // the upper triangular matrix.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixSparseUpperTriangleComplex a ) {
            // The vector is passed first, ahead of the sparse upper triangular matrix.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixDenseLowerTriangleComplex a ) {
            // The vector is passed first, ahead of the lower triangular matrix.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorDenseComplex b, MatrixSparseLowerTriangleComplex a ) {
            // The vector is passed first, ahead of the sparse lower triangular matrix.
            return _Matrix.Mul( null, b, a, false );
        }
    } // <<Sytator.VectorDenseComplex>>

    /// <summary>
    /// 疎ベクトルクラスです。
    /// </summary>
    public class VectorSparseDouble : _VectorDouble {
        /// <summary>
        /// Leaves the vector without storage until Initialize is called once.
        /// </summary>
        public VectorSparseDouble() : base() {
        }

        /// <summary>
        /// The sparse vector gets its logical length n here. n must be positive.
        /// </summary>
        public VectorSparseDouble( int n )
            : base() {
            Initialize( n );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static VectorSparseDouble operator -( VectorSparseDouble v ) {
            // Negation clones the operand first, so only the copy's storage is negated.
            VectorSparseDouble c = (VectorSparseDouble)v.Clone();
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 指定した 要素数 でこのベクトル構造体を初期化します。
        /// ベクトルは再作成できません。再作成する場合は、新規にベクトル構造体を構築してください。
        /// </summary>
        public void Initialize( int n ) {
            // Zero and negative lengths are rejected before any allocation.
            if ( n <= 0 ) {
                MException.Throw( gErrSize );
            }

            // Storage can be allocated only once per object. A second call always throws.
            if ( m_gmsl != 0 ) {
                MException.Throw( "ベクトルは再作成できません。" );
            }

            // The type tag marks this storage as a sparse double vector. The unused size slots are
            // zero.
            SytatorAllocMemory( n, 0, 0, 0, 0, _Sytator.SYTATOR_TYPE.VSD );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×スカラー）です。
        /// </summary>
        /// <param name="v">ベクトル（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しいベクトルとして返します。引数のベクトルは変更されません。</remarks>
        public static VectorSparseDouble operator *( VectorSparseDouble v, double d ) {
            // A new result is created, and the operand v is left unchanged.
            return (VectorSparseDouble)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×ベクトル）です。v に d を掛けた結果を返します。
        /// </summary>
        public static VectorSparseDouble operator *( double d, VectorSparseDouble v ) {
            // Forwards with the vector first, so both scalar orders give the same result.
            return (VectorSparseDouble)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 割り算演算子（ベクトル÷スカラー）です。
        /// </summary>
        /// <param name="v">ベクトル（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しいベクトルとして返します。引数のベクトルは変更されません。</remarks>
        public static VectorSparseDouble operator /( VectorSparseDouble v, double d ) {
            // The quotient goes into a new vector. A zero divisor is not checked here.
            return (VectorSparseDouble)_Array.Div( null, v, d );
        }

        /// <summary>
        /// 足し算演算子です。c = a + b を計算します。
        /// </summary>
        public static VectorDenseDouble operator +( VectorSparseDouble a, VectorSparseDouble b ) {
            // The sum of two sparse vectors is returned as a dense vector, not a sparse one, so
            // callers must expect VectorDenseDouble.
            return _Vector.Add( null, a, b );
        }

        /// <summary>
        /// 引き算演算子です。c = a - b を計算します。
        /// </summary>
        public static VectorDenseDouble operator -( VectorSparseDouble a, VectorSparseDouble b ) {
            // The difference of two sparse vectors is also returned as a dense vector.
            return _Vector.Sub( null, a, b );
        }

        /// <summary>
        /// 内積演算子です。内積 ⟨a, b⟩ を a*b で計算します。
        /// </summary>
        public static double operator *( VectorDenseDouble a, VectorSparseDouble b ) {
            // The operands are passed in their written order. The double overloads pass no third
            // argument, unlike the complex ones.
            return _Vector.IMul( a, b );
        }

        /// <summary>
        /// 内積演算子です。内積 ⟨a, b⟩ を a*b で計算します。
        /// </summary>
        public static double operator *( VectorSparseDouble a, VectorDenseDouble b ) {
            // Sparse-dense inner product. The operands keep their written order.
            return _Vector.IMul( a, b );
        }

        /// <summary>
        /// 内積演算子です。内積 ⟨a, b⟩ を a*b で計算します。
        /// </summary>
        public static double operator *( VectorSparseDouble a, VectorSparseDouble b ) {
            // Inner product of two sparse vectors, returned as a plain double.
            return _Vector.IMul( a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixDenseGeneralDouble a, VectorSparseDouble b ) {
            // Matrix times sparse vector gives a dense result vector.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixSparseGeneralDouble a, VectorSparseDouble b ) {
            // Sparse matrix times sparse vector still yields a dense vector.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixDenseBandDouble a, VectorSparseDouble b ) {
            // Band matrix times sparse vector. The result is dense.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixDenseSymmetricDouble a, VectorSparseDouble b ) {
            // Symmetric matrix times sparse vector. The result is dense.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixSparseSymmetricDouble a, VectorSparseDouble b ) {
            // Sparse symmetric matrix times sparse vector. The result is dense.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixDenseUpperTriangleDouble a, VectorSparseDouble b ) {
            // Upper triangular matrix times sparse vector. The result is dense.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixSparseUpperTriangleDouble a, VectorSparseDouble b ) {
            // Sparse upper triangular matrix times sparse vector. The result is dense.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixDenseLowerTriangleDouble a, VectorSparseDouble b ) {
            // Lower triangular matrix times sparse vector. The result is dense.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( MatrixSparseLowerTriangleDouble a, VectorSparseDouble b ) {
            // Sparse lower triangular matrix times sparse vector. The result is dense.
            return _Matrix.Mul( null, a, b );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixDenseGeneralDouble a ) {
            // The vector is the left operand and is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixSparseGeneralDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixDenseBandDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixDenseSymmetricDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixSparseSymmetricDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixDenseUpperTriangleDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixSparseUpperTriangleDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixDenseLowerTriangleDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseDouble operator *( VectorSparseDouble b, MatrixSparseLowerTriangleDouble a ) {
            // The vector is passed first. The result is dense.
            return _Matrix.Mul( null, b, a );
        }
    } // <<Sytator.VectorSparseDouble>>

    /// <summary>
    /// 疎ベクトルクラスです。
    /// </summary>
    public class VectorSparseComplex : _VectorComplex {
        /// <summary>
        /// Leaves the vector without storage until Initialize is called once.
        /// </summary>
        public VectorSparseComplex() : base() {
        }

        public VectorSparseComplex( int n )
            : base() {
            // n must be positive, or Initialize throws before allocating.
            Initialize( n );
        }

        /// <summary>
        /// 単項 -演算子です。- x を計算します。
        /// </summary>
        public static VectorSparseComplex operator -( VectorSparseComplex v ) {
            // The operand is cloned so that it keeps its values. Only the clone's handle is
            // negated.
            VectorSparseComplex c = (VectorSparseComplex)v.Clone();
            _Array.SytatorArrayNegate( c.m_gmsl );

            return c;
        }

        /// <summary>
        /// 指定した 要素数 でこのベクトル構造体を初期化します。
        /// ベクトルは再作成できません。再作成する場合は、新規にベクトル構造体を構築してください。
        /// </summary>
        public void Initialize( int n ) {
            if ( n <= 0 ) {
                MException.Throw( gErrSize );
            }

            // A nonzero handle means storage exists already, so a second call always throws.
            if ( m_gmsl != 0 ) {
                MException.Throw( "ベクトルは再作成できません。" );
            }

            // The type tag marks this storage as a sparse complex vector.
            SytatorAllocMemory( n, 0, 0, 0, 0, _Sytator.SYTATOR_TYPE.VSC );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×スカラー）です。
        /// </summary>
        /// <param name="v">ベクトル（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しいベクトルとして返します。引数のベクトルは変更されません。</remarks>
        public static VectorSparseComplex operator *( VectorSparseComplex v, Complex d ) {
            return (VectorSparseComplex)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 掛け算演算子（スカラー×ベクトル）です。v に d を掛けた結果を返します。
        /// </summary>
        public static VectorSparseComplex operator *( Complex d, VectorSparseComplex v ) {
            // Forwards with the vector first, the same order as the vector-times-scalar operator.
            return (VectorSparseComplex)_Array.Mul( null, v, d );
        }

        /// <summary>
        /// 割り算演算子（ベクトル÷スカラー）です。
        /// </summary>
        /// <param name="v">ベクトル（この関数では変更されません）</param>
        /// <param name="d">スカラー</param>
        /// <remarks>結果を新しいベクトルとして返します。引数のベクトルは変更されません。</remarks>
        public static VectorSparseComplex operator /( VectorSparseComplex v, Complex d ) {
            // The quotient is a new vector. A zero divisor is not checked here.
            return (VectorSparseComplex)_Array.Div( null, v, d );
        }

        /// <summary>
        /// 足し算演算子です。c = a + b を計算します。
        /// </summary>
        public static VectorDenseComplex operator +( VectorSparseComplex a, VectorSparseComplex b ) {
            // The sum of two sparse vectors is returned as a dense complex vector.
            return _Vector.Add( null, a, b );
        }

        /// <summary>
        /// 引き算演算子です。c = a - b を計算します。
        /// </summary>
        public static VectorDenseComplex operator -( VectorSparseComplex a, VectorSparseComplex b ) {
            // The difference of two sparse vectors is returned as a dense complex vector.
            return _Vector.Sub( null, a, b );
        }

        /// <summary>
        /// 内積演算子です。内積 ⟨a, b⟩ を a*b で計算します。
        /// </summary>
        public static Complex operator *( VectorDenseComplex a, VectorSparseComplex b ) {
            // Passes false like the other complex inner products, so all complex overloads stay
            // consistent.
            return _Vector.IMul( a, b, false );
        }

        /// <summary>
        /// 内積演算子です。内積 ⟨a, b⟩ を a*b で計算します。
        /// </summary>
        public static Complex operator *( VectorSparseComplex a, VectorDenseComplex b ) {
            return _Vector.IMul( a, b, false );
        }

        /// <summary>
        /// 内積演算子です。内積 ⟨a, b⟩ を a*b で計算します。
        /// </summary>
        public static Complex operator *( VectorSparseComplex a, VectorSparseComplex b ) {
            // Inner product of two sparse complex vectors, passing the same false argument.
            return _Vector.IMul( a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseGeneralComplex a, VectorSparseComplex b ) {
            // Matrix times sparse complex vector gives a new dense vector. The last argument is
            // false, as in the dense overloads.
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseGeneralComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseBandComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseSymmetricComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseSymmetricComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseHermite a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseHermite a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseUpperTriangleComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseUpperTriangleComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixDenseLowerTriangleComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（行列×ベクトル）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( MatrixSparseLowerTriangleComplex a, VectorSparseComplex b ) {
            return _Matrix.Mul( null, a, b, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixDenseGeneralComplex a ) {
            // The vector is the left operand and is passed first. The result is dense.
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixSparseGeneralComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixDenseBandComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixDenseSymmetricComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixSparseSymmetricComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixDenseHermite a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixSparseHermite a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixDenseUpperTriangleComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixSparseUpperTriangleComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixDenseLowerTriangleComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }

        /// <summary>
        /// 掛け算演算子（ベクトル×行列）です。c = a * b を計算します。
        /// </summary>
        public static VectorDenseComplex operator *( VectorSparseComplex b, MatrixSparseLowerTriangleComplex a ) {
            return _Matrix.Mul( null, b, a, false );
        }
    } // <<Sytator.VectorSparseComplex>>

    #endregion Compressed Objects
} // <<Sytator>>
