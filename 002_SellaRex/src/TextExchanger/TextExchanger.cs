using System;
using System.Windows.Forms;

namespace TextExchanger
{
    /// <summary>
    /// オブジェクトとセルの情報の受け渡し制御方式
    /// </summary>
    /// <remarks>オブジェクトとセルの情報のやり取り中で起きる
    /// オブジェクトからセルに情報を設定する<br/>
    /// セルの情報をオブジェクトに設定する<br/>
    /// セルの情報のエラーチェックを行う
    /// </remarks>
    public enum TEXT_EXCHANGE_ACTION
    {
        /// <summary>
        /// デフォルト
        /// </summary>
        DEFAULT = 0,	// auto set.
        /// <summary>
        /// オブジェクトの情報を取得し、セルに設定する
        /// </summary>
        GET,		// object -> cell.
        /// <summary>
        /// セルの情報を取得し、オブジェクトの値を上書きする
        /// </summary>
        SET,		// cell -> object. (modify)
        /// <summary>
        /// セルの情報のエラーチェックを行う
        /// </summary>
        CHECK,	// check of cell.
    };

    /// <summary>
    /// オブジェクトとセルの情報をやり取りした時の状態
    /// </summary>
    public enum TEXT_EXCHANGE_STATUS
    {
        /// <summary>
        /// エラー
        /// </summary>
        ERROR = -1,    // error.
        /// <summary>
        /// 正常に処理された
        /// </summary>
        OK = 0,

        /// <summary>
        /// 読み込みのみ 
        /// </summary>
		/// <remarks>
		/// オブジェクトに対応する情報をセルに反映した時
		/// オブジェクトに対応する情報を変更不能な場合の状態
		/// </remarks>
        READ_ONLY,      // just to see.
        /// <summary>
        /// 操作未実装
        /// </summary>
		/// <remarks>
		/// オブジェクトに対応する情報をセルに反映した時
		/// オブジェクトに情報がない場合の状態
		/// </remarks>
        NOT_IMPL,       // just to see. but format not defined.
    };
    /// <summary>
    /// オブジェクトとセルの情報をやり取りする為のコールバック関数へのデリゲート
    /// </summary>
    /// <param name="tev"></param>
    /// <returns>正常に操作されたらTrueを返す</returns>
    /// <remarks>
    /// コントロールの情報とオブジェクトの情報の設定を行う関数、共通形式です<br/>
    /// <para>TextValueExchangerのメンバ</para>
    /// <para>TextValueExchanger.Viewer         :セルなどの制御構造</para>
    /// <para>TextValueExchanger.Object         :データを保持するオブジェクト</para>
    /// <para>TextValueExchanger.Value          :文字列としての値</para>
    /// <para>TextValueExchanger.Title          :データの表題・説明</para>
    /// <para>TextValueExchanger.Hint           :人間への操作のヒント</para>
    /// <para>TextValueExchanger.TEXT_EXCHANGE_ACTION	:TEXT_EXCHANGE_ACTIONを参照</para>
    /// <para>TextValueExchanger.TEXT_EXCHANGE_STATUS	:TEXT_EXCHANGE_STATUSを参照</para>
    /// <para>TextValueExchanger.Msg            :エラーメッセージ</para>
    /// </remarks>
    internal delegate bool ExchangeValue(TextValueExchanger tev);

    /// <summary>
    /// オブジェクトの值を加工し文字列として渡す方式(Object,Action)と
    /// 文字列の値を解析して、オブジェクトの値を修正する方式(Value,Action)
    /// </summary>
    /// <remarks>
    /// Grid用
    /// コントロールの情報を検査する
    /// </remarks>
    class TextValueExchanger
    {
        /// <summary>
        /// データの表示制御構造で、データ書式により適合した挿入削除修正法を選択しての値である
        /// </summary>
        /// <remarks>
        /// 典型的には、DataGridViewCellで使用する
        /// <para>利用例:</para>
        /// <para>DataGridViewCell cell = (DataGridViewCell)TextValueExchanger.Viewer;</para>
        /// </remarks>
        public Object Viewer;   // view object type.
        /// <summary>
        /// データをもつ何等かのオブジェクト
        /// </summary>
        /// <remarks>
        /// <para>利用例:</para>
        /// <para>Object = TextValueExchanger.Object;</para>
        /// </remarks>
        public Object Object;
        /// <summary>
        /// データの文字列
        /// </summary>
        public String Value;
        /// <summary>
        /// データの表題 
        /// </summary>
        public String Title;
        /// <summary>
        /// データの書式などによる表示の制約る条件
        /// </summary>
        public String Hint;
        /// <summary>
        /// ユーザ定義の要素値の加工の振る舞い
        /// </summary>
        public ExchangeValue Exchange;
        /// <summary>
        /// 加工したデータの入出力する制御
        /// </summary>
        public TEXT_EXCHANGE_ACTION Action;
        /// <summary>
        /// 入出力の正否
        /// </summary>
        public TEXT_EXCHANGE_STATUS Status;
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public String Msg;
        /// <summary>
        /// データを保持する構造
        /// </summary>
        /// <remarks>利用例:ソート<br/>
        /// <para>Public Function SortCompare(ByVal sender As Object, ByVal e As DataGridViewSortCompareEventArgs) Handles DataGridView1.SortCompare</para> 
        /// <para>Dim tev As TextValueExchanger = e.Column.Tag</para>
        /// <para>Dim obj As Object = tev.Object</para>
        /// </remarks>
        public Object TagObject;
        /// <summary>
        /// 表示要素の構造
        /// </summary>
        /// <remarks>利用例:ソート<br/>
        /// <para>Public Function SortCompare(ByVal sender As Object, ByVal e As DataGridViewSortCompareEventArgs) Handles DataGridView1.SortCompare</para> 
        /// <para>Dim tev As TextValueExchanger = e.Column.Tag</para>
        /// <para>Dim col As DataGridViewColumn = tev.TagViewer</para>
        /// <para>Dim curCol As DataGridViewColumn = e.Column</para> 
        /// </remarks>
        public Object TagViewer;
        /// <summary>
        /// データを制御の表示構造の初期化において利用する
        /// </summary>
        public Object Initializer;
        /// <summary>
        /// 可視化可能なデータの比較の関数
        /// </summary>
        public Compare Comparator;
    }

}
