/*
 * Wraps a native FFT library reached through P/Invoke and keeps the native object's handle in
 * m_gmsl, which the subclass constructors set and Dispose frees. A transform either owns native
 * storage described by a dimension list and a page count, or is bound to a managed source and
 * result vector or matrix pair whose handles are passed to SytatorFftAlloc. Values are read and
 * written element by element through index arrays, and the forward and backward transforms run
 * over pages. Native calls that return a status are checked, and a nonzero status becomes an
 * MException carrying the text from GetDftMessage.
 */
namespace Sytator
{
	//-------------------
	// クラス宣言
	//-------------------
	//====================================================================
	// FFT (Fast Fourier Transform) - 高速フーリエ変換 
	//====================================================================
	public abstract class _DFT : _Sytator
	{
		//------------------------------------
		// メンバー変数
		//------------------------------------
		internal int[] m_Dims;						// モードサイズ
		/// <summary>
		/// Holds the managed source object when bound to a vector or matrix pair, else null;
		/// DftDouble reads and writes it directly instead of going through native calls.
		/// </summary>
		internal object m_data;						// 元データ
		/// <summary>
		/// Result object of a bound pair; it is only stored, and reads of transformed values here
		/// go through the native handle.
		/// </summary>
		internal object m_dft;						// フーリエ変換データ
		/// <summary>
		/// Set only by the bound DftDouble constructors; DftComplex and the page-based DftDouble
		/// leave it 0, so their data access goes through native calls.
		/// </summary>
		internal int m_outDim;						// 出力側の次元数(0:double, 1:ベクトルタイプ, 2:行列タイプ)

		//------------------------------------
		// デリゲートとアンマネージDLL呼出 
		//------------------------------------
		// FFT用
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern long SytatorFftAlloc( int domain, int dim, int[] length, int pages, long data, long dft );
		/// <summary>
		/// Releases the native object; Dispose calls it once and then zeroes the handle.
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern void SytatorFftFree( long p );
		/// <summary>
		/// Called first with a null buffer to get the required size, then with a buffer of that
		/// size, as GetDftMessage does.
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorGetFftErrorString( long p, byte[] szVal );
		/// <summary>
		/// The Get functions return a struct with a status and a value; L is the number of indices
		/// in ix, and ixAdd is an offset passed with them.
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern RESULT_DOUBLE SytatorFftGetValDouble( long pt, int L, int[] ix, int ixAdd );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftSetValDouble( long pt, double v, int L, int[] ix, int ixAdd );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern RESULT_COMPLEX SytatorFftGetValComplex( long pt, int L, int[] ix, int ixAdd );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftSetValComplex( long pt, System.Numerics.Complex v, int L, int[] ix, int ixAdd );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern RESULT_COMPLEX SytatorFftGetFftValComplex( long pt, int L, int[] ix, int ixAdd );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftSetFftValComplex( long pt, System.Numerics.Complex v, int L, int[] ix, int ixAdd );
		/// <summary>
		/// page_s and page_e select the pages; the parameterless Compute methods pass -1 for both.
		/// </summary>
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftComputeFoward( long pt, int page_s, int page_e );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftComputeBackward( long pt, int page_s, int page_e );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern RESULT_DOUBLE SytatorFftGetFowardScale( long pt );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftSetFowardScale( long pt, double v );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern RESULT_DOUBLE SytatorFftGetBackwardScale( long pt );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftSetBackwardScale( long pt, double v );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftGetPages( long pt );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern int SytatorFftGetPage( long pt );
		[System.Runtime.InteropServices.DllImport( "Sytator.C++.dll" )]
		internal static extern void SytatorFftSetPage( long pt, int P );

		//------------------------------------
		// メッセージ
		//------------------------------------
		/// <summary>
		/// 最後の FFT 処理エラー文字列を返す
		/// </summary>
		/// <returns></returns>
		public string GetDftMessage()
		{
			// The first call only reports the byte count needed for the message.
			int szSize = SytatorGetFftErrorString( m_gmsl, null );
			byte[] szVal = new byte[szSize];
			SytatorGetFftErrorString( m_gmsl, szVal );
			// The bytes are read as Encoding.Default text, converted to UTF-16 bytes and then
			// decoded into a .NET string.
			return System.Text.Encoding.Unicode.GetString( System.Text.Encoding.Convert( System.Text.Encoding.Default, System.Text.Encoding.Unicode, szVal ) );
		}

		//------------------------------------
		// コンストラクタとデストラクタ
		//------------------------------------
		// 親用コンストラクタ
		public _DFT( int[] dims, object data, object dft )
		{
			// Three forms are accepted: dims only with both objects null, for native storage, or a
			// data and dft pair of the same size, where dims is ignored. Passing exactly one null
			// object throws.
			m_data = data;
			m_dft = dft;
			if( data == null && dft == null ) {
				// 内部で割り当て
				if( dims == null ) MException.Throw( "DFT のコンストラクターの引数が全て null です。" );
				if( dims.Length <= 0 ) MException.Throw( "DFT データのインデックスが定義されていません。" );
				// Cloned so that later changes to the caller's array do not change the recorded
				// shape.
				m_Dims = (int[])dims.Clone();
			}
			else if( data == null || dft == null ) {
				// 両方指定しないといけない
				MException.Throw( "DFT のコンストラクターに null の引数は指定できません。" );
			}
			else if( data is _Vector ) {
				// Only data is tested for _Vector, and dft is cast the same way, so both must be
				// vectors; any data that is not a _Vector is cast as a _Matrix.
				_Vector v1 = (_Vector)data;
				_Vector v2 = (_Vector)dft;
				if( v1.Count != v2.Count ) MException.Throw( "DFT のコンストラクターにサイズの異なる元データと変換データは指定できません。" );
				// A vector maps to a one-dimensional transform of its length.
				m_Dims = new int[1] { v2.Count };
			}
			else {
				_Matrix m1 = (_Matrix)data;
				_Matrix m2 = (_Matrix)dft;
				if( m1.RowCount != m2.RowCount || m1.ColumnCount != m2.ColumnCount ) MException.Throw( "DFT のコンストラクターにサイズの異なる元データと変換データは指定できません。" );
				// A matrix maps to a two-dimensional transform, ordered rows then columns.
				m_Dims = new int[2] { m2.RowCount, m2.ColumnCount };
			}
			m_type = SYTATOR_TYPE.TYPE_FFT;
		}
		// デストラクタ
		~_DFT()
		{
			// アロケートしたメモリのデアロケートが必要な場合はここで行う
			m_data = null;
			// Drops the managed references, then Dispose releases the native object if the handle
			// is still set.
			m_dft = null;
			Dispose();
		}

		//------------------------------------
		// プロパティ
		//------------------------------------
		/// <summary>
		/// 現在のページ数を取得、設定する
		/// </summary>
		/// <returns>現在のページ番号</returns>
		public int Page
		{
			// Page is read and set natively, with no status check.
			get { return SytatorFftGetPage( m_gmsl ); }
			set { SytatorFftSetPage( m_gmsl, value ); }
		}
		/// <summary>
		/// 登録したページ(データ)の個数
		/// </summary>
		/// <returns>総ページ数</returns>
		public int PageCount
		{
			// The page count comes from the native object, with no status check.
			get { return SytatorFftGetPages( m_gmsl ); }
		}
		/// <summary>
		/// FFTで定義した次元数 (ベクトルや行列の時は次元数とは違うので注意)
		/// </summary>
		/// <returns>次元数</returns>
		public int[] Dimension
		{
			// Returns the stored array itself, so a caller that changes its elements changes
			// m_Dims.
			get { return m_Dims; }
		}

		//------------------------------------
		// デストラクタ
		//------------------------------------
		/// <summary>
		/// 領域を開放して、すべてのリソースを解放する
		/// </summary>
		public override void Dispose()
		{
			// Zeroing the handle after the free makes a second Dispose, such as the finalizer
			// after an explicit call, skip the native free.
			if( m_gmsl != 0 ) SytatorFftFree( m_gmsl );
			m_gmsl = 0;
			// The base Dispose must also run so that the _Sytator resources are released.
			base.Dispose();     // _Sytator のデストラクタは呼び出しておく必要がある
		}

		//------------------------------------
		// ユーティリティ
		//------------------------------------
		/// <summary>
		/// フーリエ変換後の配列値を取得する。
		/// </summary>
		/// <param name="ix">配列インデックス</param>
		/// <returns>複素数値</returns>
		public System.Numerics.Complex GetDftValue( params int[] ix )
		{
			// At least one index is required; the number of indices is passed as the dimension
			// count L.
			if( ix.Length <= 0 ) MException.Throw( "インデックスが定義されていません。" );
			// 戻り値は結果と値を持つ構造体なので、チェックする
			var result = SytatorFftGetFftValComplex( m_gmsl, ix.Length, ix, -(int)g_index_base );
			// A nonzero status throws with the native error text, so no value is returned.
			if( result.status != 0 ) MException.Throw( "GetFftValue() ERROR:" + GetDftMessage() );
			return result.result;
		}
		/// <summary>
		/// フーリエ変換後の配列値を設定する。
		/// </summary>
		/// <param name="v">複素数値</param>
		/// <param name="ix">配列インデックス</param>
		public void SetDftValue( System.Numerics.Complex v, params int[] ix )
		{
			if( ix.Length <= 0 ) MException.Throw( "インデックスが定義されていません。" );
			int result = SytatorFftSetFftValComplex( m_gmsl, v, ix.Length, ix, -(int)g_index_base );
			if( result != 0 ) MException.Throw( "SetDftValue() ERROR:" + GetDftMessage() );
		}
		/// <summary>
		/// 正変換時の定数
		/// </summary>
		public double ScaleForward
		{
			get
			{
				var result = SytatorFftGetFowardScale( m_gmsl );
				if( result.status != 0 ) MException.Throw( "ScaleFoward ERROR:" + GetDftMessage() );
				return result.result;
			}
			// The setter checks the returned status the same way and throws on nonzero.
			set { if( SytatorFftSetFowardScale( m_gmsl, value ) != 0 ) MException.Throw( "ScaleFoward ERROR:" + GetDftMessage() ); }
		}
		/// <summary>
		/// 逆変換時の定数
		/// </summary>
		public double ScaleBackward
		{
			get
			{
				var result = SytatorFftGetBackwardScale( m_gmsl );
				if( result.status != 0 ) MException.Throw( "ScaleBackward ERROR:" + GetDftMessage() );
				return result.result;
			}
			set { if( SytatorFftSetBackwardScale( m_gmsl, value ) != 0 ) MException.Throw( "ScaleBackward ERROR:" + GetDftMessage() ); }
		}
		/// <summary>
		/// フーリエ変換 X(k1,k2,...,kD) = σ{x(n1,n2,...,nD)exp(-nk1xK1/N1)exp(-n2xK2/N2)...}
		/// </summary>
		public void ComputeForward()
		{
			// Passes -1 for both page bounds; the overload below passes explicit start and end
			// pages.
			int result = SytatorFftComputeFoward( m_gmsl, -1, -1 );
			if( result != 0 ) MException.Throw( "ComputeFoward() ERROR:" + GetDftMessage() );
		}
		public void ComputeForward( int StartPage, int EndPage )
		{
			// StartPage and EndPage go to the native call unchanged, so their range rules are the
			// native library's.
			int result = SytatorFftComputeFoward( m_gmsl, StartPage, EndPage );
			if( result != 0 ) MException.Throw( "ComputeFoward() ERROR:" + GetDftMessage() );
		}
		/// <summary>
		/// フーリエ逆変換 x(k1,k2,...,kD) = σ{x(n1,n2,...,nD)exp(+n1xK1/N1)exp(+n2xK2/N2)...}
		/// </summary>
		public void ComputeBackward()
		{
			int result = SytatorFftComputeBackward( m_gmsl, -1, -1 );
			if( result != 0 ) MException.Throw( "ComputeBackward() ERROR:" + GetDftMessage() );
		}
		public void ComputeBackward( int StartPage, int EndPage )
		{
			int result = SytatorFftComputeBackward( m_gmsl, StartPage, EndPage );
			if( result != 0 ) MException.Throw( "ComputeBackward() ERROR:" + GetDftMessage() );
		}
	}
	/// <summary>
	/// 実数のフーリエ変換クラス
	/// </summary>
	public class DftDouble : _DFT
	{
		/// <summary>
		/// Native-storage form: dims must be non-empty (checked in the base), pages is passed as
		/// the page count, and zero data handles are passed; m_outDim stays 0.
		/// </summary>
		public DftDouble( int pages, params int[] dims )
			: base( dims, null, null )
		{
			m_gmsl = SytatorFftAlloc( (int)SYTATOR_DOMAIN.DOMAIN_REAL, m_Dims.Length, m_Dims, pages, (long)0, (long)0 );
			// A zero handle means the native allocation failed.
			if( m_gmsl == 0 ) MException.Throw( "DftDouble() オブジェクトの作成に失敗しました。" );
		}
		public DftDouble( VectorDenseDouble data, VectorDenseComplex dft )
			: base( null, data, dft )
		{
			// Bound to a managed vector with a single page; element access in this class then goes
			// straight to the vector.
			m_outDim = 1;
			// The handles of the two managed objects are passed to the native allocation together
			// with the shape taken from them in the base constructor.
			m_gmsl = SytatorFftAlloc( (int)SYTATOR_DOMAIN.DOMAIN_REAL, m_Dims.Length, m_Dims, 1, data.m_gmsl, dft.m_gmsl );
			if( m_gmsl == 0 ) MException.Throw( "DftDouble() オブジェクトの作成に失敗しました。" );
		}
		public DftDouble( MatrixDenseGeneralDouble data, MatrixDenseGeneralComplex dft )
			: base( null, data, dft )
		{
			// Same as the vector form, but two-dimensional.
			m_outDim = 2;
			m_gmsl = SytatorFftAlloc( (int)SYTATOR_DOMAIN.DOMAIN_REAL, m_Dims.Length, m_Dims, 1, data.m_gmsl, dft.m_gmsl );
			if( m_gmsl == 0 ) MException.Throw( "DftDouble() オブジェクトの作成に失敗しました。" );
		}

		/// <summary>
		/// フーリエ変換前の配列値を取得する。
		/// </summary>
		/// <param name="ix">配列インデックス</param>
		/// <returns>配列値</returns>
		public double GetDataValue( params int[] ix )
		{
			if( ix.Length <= 0 ) MException.Throw( "インデックスが定義されていません。" );
			// Native storage is read through the native call with the index-base offset.
			if( m_outDim == 0 ) {
				// 戻り値は結果と値を持つ構造体なので、チェックする
				var result = SytatorFftGetValDouble( m_gmsl, ix.Length, ix, -(int)g_index_base );
				if( result.status != 0 ) MException.Throw( "GetDataValue() ERROR:" + GetDftMessage() );
				return result.result;
			}
			else if( m_outDim == 1 ) return ( (VectorDenseDouble)m_data )[ix[0]];
			// Bound matrix: ix needs at least two elements, row then column.
			return ( (MatrixDenseGeneralDouble)m_data )[ix[0], ix[1]];
		}
		/// <summary>
		/// フーリエ変換前の配列値を設定する。
		/// </summary>
		/// <param name="val">配列値</param>
		/// <param name="ix">配列インデックス</param>
		public void SetDataValue( double val, params int[] ix )
		{
			if( ix.Length <= 0 ) MException.Throw( "インデックスが定義されていません。" );
			// Writes follow the same three-way split as GetDataValue.
			if( m_outDim == 0 ) {
				int result = SytatorFftSetValDouble( m_gmsl, val, ix.Length, ix, -(int)g_index_base );
				if( result != 0 ) MException.Throw( "SetDataValue() ERROR:" + GetDftMessage() );
			}
			else if( m_outDim == 1 ) ( (VectorDenseDouble)m_data )[ix[0]] = val;
			else ( (MatrixDenseGeneralDouble)m_data )[ix[0], ix[1]] = val;
		}
	}
	/// <summary>
	/// 複素数のフーリエ変換クラス
	/// </summary>
	public class DftComplex : _DFT
	{
		/// <summary>
		/// Native-storage form in the complex domain, with pages and dims handled as in DftDouble.
		/// </summary>
		public DftComplex( int pages, params int[] dims )
			: base( dims, null, null )
		{
			m_gmsl = SytatorFftAlloc( (int)SYTATOR_DOMAIN.DOMAIN_COMPLEX, m_Dims.Length, m_Dims, pages, (long)0, (long)0 );
			if( m_gmsl == 0 ) MException.Throw( "DftComplex() オブジェクトの作成に失敗しました。" );
		}
		public DftComplex( VectorDenseComplex data, VectorDenseComplex dft )
			: base( null, data, dft )
		{
			// Bound form: source and result are both complex vectors of equal length, with a
			// single page.
			m_gmsl = SytatorFftAlloc( (int)SYTATOR_DOMAIN.DOMAIN_COMPLEX, m_Dims.Length, m_Dims, 1, data.m_gmsl, dft.m_gmsl );
			if( m_gmsl == 0 ) MException.Throw( "DftDouble() オブジェクトの作成に失敗しました。" );
		}
		public DftComplex( MatrixDenseGeneralComplex data, MatrixDenseGeneralComplex dft )
			: base( null, data, dft )
		{
			// Bound form for two complex matrices of equal shape, with a single page.
			m_gmsl = SytatorFftAlloc( (int)SYTATOR_DOMAIN.DOMAIN_COMPLEX, m_Dims.Length, m_Dims, 1, data.m_gmsl, dft.m_gmsl );
			if( m_gmsl == 0 ) MException.Throw( "DftDouble() オブジェクトの作成に失敗しました。" );
		}

		/// <summary>
		/// フーリエ変換前の配列値を取得する。
		/// </summary>
		/// <param name="ix">配列インデックス</param>
		/// <returns>複素数値</returns>
		public System.Numerics.Complex GetDataValue( params int[] ix )
		{
			if( ix.Length <= 0 ) MException.Throw( "インデックスが定義されていません。" );
			// 戻り値は結果と値を持つ構造体なので、チェックする
			var result = SytatorFftGetValComplex( m_gmsl, ix.Length, ix, -(int)g_index_base );
			if( result.status != 0 ) MException.Throw( "GetDataValue() ERROR:" + GetDftMessage() );
			return result.result;
		}
		/// <summary>
		/// フーリエ変換前の配列値を設定する。
		/// </summary>
		/// <param name="val">複素数値</param>
		/// <param name="ix">配列インデックス</param>
		public void SetDataValue( System.Numerics.Complex val, params int[] ix )
		{
			if( ix.Length <= 0 ) MException.Throw( "インデックスが定義されていません。" );
			// Writes always go through the native object, with the same index offset as reads.
			int result = SytatorFftSetValComplex( m_gmsl, val, ix.Length, ix, -(int)g_index_base );
			if( result != 0 ) MException.Throw( "SetDataValue() ERROR:" + GetDftMessage() );
		}
	}
}
