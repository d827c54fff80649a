using System;

namespace SellaRex
{
    /// <summary>
    /// DSLインタフェースの例外
    /// </summary>
    /// <remarks>
    /// <para>利用例:</para>
    /// <para>try</para>
    /// <para>{</para>
    /// <para>}</para>
    /// <para>catch (SellaRexException error)</para>
    /// <para>{</para>
    /// <para>//エラー処理など</para>
    /// <para>}</para>
    /// </remarks>
    public class SellaRexException : System.Exception
    {
        /// <summary>
        /// 例外を生成し、上位階層への影響を促す
        /// </summary>
        /// <param name="st">エラーメッセージ</param>
        public static void Throw(string st)
        {
            // Always throws; the method never returns normally.
            throw new SellaRexException( st );
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="msg">例外メッセージ</param>
        public SellaRexException( string msg ) : base( msg )
        {
        }
    }
}
