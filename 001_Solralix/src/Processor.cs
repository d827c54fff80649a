/*
 * Holds a list of Variable nodes whose RightSideVariables form a dependency graph, orders that
 * graph and steps it through simulated time. DeterminateOrder runs a fixed chain of passes that
 * picks the needed nodes, splits loops, pairs each T with an F, groups the pairs into blocks,
 * fills m_AlgSequence and sets timing flags. Run then builds one block solver per block and walks
 * m_AlgSequence each step, integrating between steps. The passes share scratch state on the nodes
 * (flags, Score, Label, RightSideCounter) and m_nodeStack, so passes clear what they use before
 * starting. Delegate hooks surround each phase, and Save/Restore serialize the state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using Sytator;
using SolralixSerializer;

namespace Solralix
{
    /// <summary>
    /// Processor クラスは変数のリストと，リストにある変数を計算するメソッドを提供する
    /// </summary>
    public class Processor : _Solralix, ISolralixSerializable
    {
        #region ロギング関係

        /// <summary>
        /// Output target for every Log* method; while it is null all logging returns at once. The
        /// caller creates and owns the writer: Processor only writes to it and flushes it, and
        /// never closes it.
        /// </summary>
        private StreamWriter m_writer;

        /// <summary>更新ログを取る。ログを取る場所は外で任意に決める</summary>
        public StreamWriter LogFile
        {
            get { return m_writer; }
            set { m_writer = value; }
        }

        /// <summary>
        /// Bit mask selecting what the Log* dumps write. NODES, FT and SEQUENCE each enable one
        /// family of dumps (variables, F/T pairing and block order, computation sequence); FULL
        /// decides whether the detail lines follow the timestamped title, so a mask without FULL
        /// logs only headings.
        /// </summary>
        [Flags]
        public enum LOG_ITEM
        {
            NODES = 0x00000001,
            FT = 0x00000002,
            SEQUENCE = 0x00000004,
            FULL = 0x10000000,
            ALL = NODES | FT | SEQUENCE | FULL,
        }

        /// <summary>
        /// Starts as ALL, so once a LogFile is set every dump is written in full, including one
        /// sequence dump per time step in Run.
        /// </summary>
        private LOG_ITEM m_logItem = LOG_ITEM.ALL;
        public LOG_ITEM LogItem
        {
            get { return m_logItem; }
            set { m_logItem = value; }
        }
        /// <summary>
        /// Turns bits on (set true) or off (set false) and returns the resulting mask. Example:
        /// from ALL, SetLogItem(LOG_ITEM.FULL, false) leaves NODES|FT|SEQUENCE, so the dumps keep
        /// their titles but drop the detail lines.
        /// </summary>
        public LOG_ITEM SetLogItem(LOG_ITEM f, bool set)
        {
            if (set)
            {
                m_logItem |= f;
            }
            else
            {
                m_logItem = (m_logItem & ~f);
            }
            return m_logItem;
        }

        public string LogTime()
        {
            // Formats the wall-clock time followed by the elapsed TimeSpan since construction in
            // parentheses, using the default ToString conversions, so the text follows the current
            // culture.
            DateTime current = DateTime.Now;
            TimeSpan span = current - m_bornTime;
            return current + " (" + span + ")";
        }
        /// <summary>
        /// Raw write with no timestamp or newline; the other writers funnel through here, so the
        /// null check on m_writer is the single gate for output.
        /// </summary>
        public void LogString(string st)
        {
            if (m_writer == null)
            {
                return;
            }
            m_writer.Write(st);
        }
        public void LogWriteLine(string st)
        {
            if (m_writer == null)
            {
                return;
            }
            // Prefixes the timestamp and a full-width colon and ends with a bare line feed rather
            // than Environment.NewLine, matching the line breaks the dump methods write
            // themselves.
            LogString(LogTime() + "：" + st + "\n");
        }
        public void LogWrite(string st)
        {
            if (m_writer == null)
            {
                return;
            }
            LogString(LogTime() + "：" + st);
        }
        /// <summary>
        /// The dump methods call this after their detail lines so the stream holds the full dump
        /// before the next pass starts.
        /// </summary>
        public void LogFlush()
        {
            if (m_writer == null)
            {
                return;
            }
            m_writer.Flush();
        }

        /// <summary>リストにある変数の内容をログする</summary>
        internal void LogVariables(string stTitle)
        {
            // Needs NODES for anything to appear. The title is written as soon as NODES is set,
            // while the per-variable ToString lines and the flush also need FULL.
            if ((m_logItem & LOG_ITEM.NODES) == 0)
            {
                return;
            }
            LogString("\n");
            LogWriteLine(stTitle);

            if ((m_logItem & LOG_ITEM.FULL) == 0)
            {
                return;
            }
            // Lists m_Variables in list order, which after CutLoop includes the #T clones appended
            // at the end.
            foreach (Variable node in m_Variables)
            {
                LogString("  ");
                LogString(node.ToString());
                LogString("\n");
            }
            LogFlush();
        }

        /// <summary>リストから抽出された，対になる F-変数リストの内容をログする</summary>
        internal void LogFT(string title)
        {
            // Gated on FT, but the leading call to LogVariables is gated on NODES separately, so
            // with FT alone the variable list is skipped and only the F table and the pairing
            // dumps appear.
            if ((m_logItem & LOG_ITEM.FT) == 0)
            {
                return;
            }
            LogVariables(title);
            if (m_VariableFs.Count > 0)
            {
                LogString("\n    <F>型変数の情報：<F>型変数(対応する<T>)\n");
            }
            else
            {
                LogString("\n    <F>型変数の情報はありません。");
            }
            for (int i = 0; i < (int)m_VariableFs.Count; i++)
            {
                VariableF varF = m_VariableFs[i];
                // Right-aligns the 1-based counter in ten columns by prefixing ten spaces and
                // keeping the last ten characters: for i = 6 the text is nine spaces followed by
                // 7.
                string s = "          " + (i + 1);
                LogString(s.Substring(s.Length - 10) + ")");
                // Pads the name with twenty spaces and cuts the result to twenty characters, so
                // short names line up and names longer than twenty are truncated in the log.
                LogString((varF.F.Name + "                    ").Substring(0, 20));
                LogString("(");
                // PairedT stays null until CheckAtoG or SimpleFtPairing pairs the F, so a question
                // mark shows when this runs after a failed pairing.
                LogString(varF.PairedT == null ? "?" : (varF.PairedT.Name));
                LogString(")");
                LogString("\n");
            }
            // Both follow-up dumps return early when there are no T entries.
            LogPairedFT();
            LogFtoT();
        }

        /// <summary>リストから抽出された，対になる F-変数と変数の T-型の変数のペアリスト、およびそのペアリストの内容をログする</summary>
        internal void LogFtoT()
        {
            // Requires FT and at least one T pair before the heading is written; the per-route
            // lines also need FULL.
            if ((m_logItem & LOG_ITEM.FT) == 0)
            {
                return;
            }
            if (m_VariableTs.Count <= 0)
            {
                return;
            }
            LogString("\n");
            LogWriteLine("<F> から <T> への独立ルートチェック");
            if ((m_logItem & LOG_ITEM.FULL) == 0)
            {
                return;
            }

            // For each alive free node, follows the GetNextLinkedVariable chain and reports
            // whether the last node reached is targeted; a free node whose chain is empty, or ends
            // at a non-targeted node, is reported as having no route to a T.
            foreach (Variable nodeF in m_Variables)
            {
                if (nodeF.IsFlagged(FLAG.ALIVE) == false || nodeF.IsFree() == false)
                {
                    continue;
                }
                StringBuilder sb = new StringBuilder();
                sb.Append("   <F>:" + nodeF.Name);
                Variable nodeT = null;
                for (Variable right = nodeF.GetNextLinkedVariable(); right != null; right = right.GetNextLinkedVariable())
                {
                    sb.Append("->" + right.Name);
                    nodeT = right;
                }
                if (nodeT != null && nodeT.IsTargeted())
                {
                    sb.Append(":<T>");
                }
                else
                {
                    sb.Append("    <T> に達するルート無し。");
                }
                LogString(sb.ToString());
                LogString("\n");
            }
            LogFlush();
            return;
        }

        /// <summary>リストから抽出された，対になる F-変数と変数の T-型の変数のペアリストの内容をログする</summary>
        internal void LogPairedFT()
        {
            // Same gating as LogFtoT: FT must be set and at least one T pair must exist.
            if ((m_logItem & LOG_ITEM.FT) == 0)
            {
                return;
            }
            if (m_VariableTs.Count <= 0)
            {
                return;
            }
            LogString("\n");
            LogString("    <T> & <F> ペア(連結している <F> のリスト)\n");
            int n = 0;
            foreach (VariableT varT in m_VariableTs)
            {
                StringBuilder sb = new StringBuilder(" (");
                // n counts from 1 and uses the same ten-column right alignment as LogFT.
                string s = "          " + (++n);
                LogString(s.Substring(s.Length - 10) + ")");
                foreach (VariableF varF in varT.ConnectedFs)
                {
                    sb.Append(" " + varF.F.Name);
                }
                sb.Append(")");
                // Each line shows the T name padded to twenty characters, its paired F, and in
                // parentheses the Fs that ListupConnectedAG found reachable from that T;
                // varT.PairedF must already be set here.
                LogString((varT.T.Name + "                    ").Substring(0, 20) + "<->" + varT.PairedF.Name + sb.ToString());
                LogString("\n");
            }
            LogFlush();
            return;
        }

        /// <summary>連成方程式の処理順序をログする</summary>
        internal void LogOrderedAG(string stTitle)
        {
            // Gated on FT. It runs after BlockTriangularization, when Order is the 1-based block
            // rank and ID has been turned into the block size, the second number in each line's
            // parentheses.
            if ((m_logItem & LOG_ITEM.FT) == 0)
            {
                return;
            }
            LogString("\n");
            LogWriteLine(stTitle);
            if ((m_logItem & LOG_ITEM.FULL) == 0)
            {
                return;
            }
            // With FULL set but no T pairs there are no simultaneous equations, and a one-line
            // notice replaces the table.
            if (m_VariableTs.Count <= 0)
            {
                LogString("    連立方程式はありません。 ");
                LogString("\n");
                return;
            }
            LogString("    連立方程式の順序 <T>(計算順序,元数) <-> Paired <F> (連結している <F> のリスト)");
            LogString("\n");

            for (int i = 0; i < (int)m_VariableTs.Count; i++)
            {
                string s = "          " + (i + 1);
                LogString(s.Substring(s.Length - 10) + ")");
                VariableT varT = m_VariableTs[i];
                StringBuilder sb = new StringBuilder("(");
                foreach (VariableF varF in varT.ConnectedFs)
                {
                    sb.Append(" " + varF.F.Name);
                }
                // Example line: a T named p in block rank 2 of size 2, paired with F q, shows p
                // padded to twenty characters, then (2,2) <-> q and the names of its connected Fs.
                LogString((varT.T.Name + "                    ").Substring(0, 20)
                    + "(" + varT.Order + "," + varT.ID + ") <-> "
                    + varT.PairedF.Name + sb.ToString() + ")");
                LogString("\n");
            }
            LogFlush();
            return;
        }

        /// <summary>
        /// Dumps m_AlgSequence with 0-based indices. Run calls it after every algebraic pass, so
        /// with SEQUENCE and FULL set the whole order is written once per time step.
        /// </summary>
        internal void LogComputationSequence(string stTitle)
        {
            if ((m_logItem & LOG_ITEM.SEQUENCE) == 0)
            {
                return;
            }
            LogString("\n");
            LogWriteLine(stTitle);
            if ((m_logItem & LOG_ITEM.FULL) == 0)
            {
                return;
            }
            for (int i = 0; i < m_AlgSequence.Count; i++)
            {
                // Five-column right alignment: index 12 becomes three spaces and 12; an index of
                // six or more digits loses its leading digits.
                string s = "     " + i;
                LogString(s.Substring(s.Length - 5) + ") " + m_AlgSequence[i]);
                LogString("\n");
            }
            LogFlush();
            return;
        }

        #endregion

        #region フィールド

        #region モデル関係

        /// <summary>
        /// すべての変数のリスト（熱板変数の元データをも含む可能性あり）
        /// </summary>
        internal List<Variable> m_Variables = new List<Variable>();

        /// <summary> 対を成す T-型変数のリスト。順序生成(DeterminateOrder())で作られる </summary>
        internal List<VariableT> m_VariableTs = new List<VariableT>();

        /// <summary> 対を成す F-型変数のリスト。順序生成(DeterminateOrder())で作られる </summary>
        internal List<VariableF> m_VariableFs = new List<VariableF>();

        /// <summary> 分割して生成した T-型変数の数 </summary>
        private int m_divided;

        #endregion

        #region 計算順序関係

        /// <summary>
        /// モデル力学計算順序
        /// </summary>
        private List<Variable> m_AlgSequence = new List<Variable>();
        /// <summary>
        /// 順序対象の変数のリスト
        /// </summary>
        private List<Variable> m_ScoredVariables = new List<Variable>();

        /// <summary> 走査用のスタック </summary>
        private GStack m_nodeStack;

        #endregion

        #region ジェネラルゲッターセッター

        /// <summary>この応用の名</summary>
        private string m_stTitle = "Solralix V1.0";
        /// <summary>
        /// Threshold on the number of T pairs: when m_VariableTs.Count reaches it, CheckAtoG pairs
        /// with SimpleFtPairing instead of CheckFixedPair and the route search. Saved and restored
        /// in the Ints record.
        /// </summary>
        private int m_FtCheckLimit = 500;
        /// <summary>入力ファイルのファイルバージョン（複数セクションにあれば全部）</summary>
        private int[] m_FileVersions = new int[0];

        private EQUATION_SOLVER m_fSolver = EQUATION_SOLVER.NEWTON;
        /// <summary>
        /// Besides choosing the integrator object in InitiateSolver, this shapes the graph passes:
        /// BW_EULER makes TreatIasS false, keeps integrated nodes out of the leaf set in
        /// IsLeafVariable, skips the FIXED spread in Sieve and lets AlgebraicSequence order
        /// integrated nodes like ordinary ones.
        /// </summary>
        private INTEGRATOR m_fIntegrator = INTEGRATOR.RUNGE_KUTTA;

        /// <summary>
        /// Set only by DeterminateOrder and Restore. When true, integrated nodes get INTEGRATED_F,
        /// their derivative inputs are forced to zero, InitiateSolver creates no integrator and
        /// Integrate returns at once.
        /// </summary>
        private bool m_fSteadyState;
        /// <summary>
        /// GRAPH_PROCESSING during DeterminateOrder, RUNNING during Run and INACTIVE once either
        /// finishes; the Time setter reads it to refuse backward moves during a run.
        /// </summary>
        private EXECUTION_STATUS m_fStatus;

        #endregion

        #region イベント関係など

        /// <summary> delegate 時間を進める前の棒グラフの開始点の比率 </summary>
        private double m_ratio = 100.0;

        #endregion

        #region Solver & Integration Related

        /// <summary>
        /// Filled by InitiateSolver with one solver per free node met in m_AlgSequence, in sequence
        /// order; ComputeAlgebraic takes them with a running index, so both must meet the blocks in
        /// the same order.
        /// </summary>
        private List<BlockSolver> m_blockSolver = new List<BlockSolver>();
        private double m_Eps = 1e-6;
        /// <summary>
        /// Chooses SolralixSolver or LuSolver for each block, together with the matching static
        /// allocation and release hooks, in InitiateSolver. Saved in the Bools record.
        /// </summary>
        private bool m_fUseMklSolver = true;
        /// <summary>内部値を持つ数を辺の数または点の数の何パーセント以下に抑えるか</summary>
        private int m_sparseRatio = 20;
        /// <summary>
        /// Created by InitiateSolver on each non-steady Run and kept afterwards; it is null before
        /// the first such Run, so GetValueBeforeIntegration and the BW_EULER path of ComputeValueAt
        /// need a Run to have started.
        /// </summary>
        private Integrator m_Integrator;
        #endregion

        /// <summary>これを起動した時刻</summary>
        private DateTime m_bornTime;

        #endregion

        /// <summary>constructer</summary>
        public Processor() : base()
        {
            // m_bornTime is the zero point for the elapsed time written by LogTime.
            m_bornTime = System.DateTime.Now;
        }
        /// <summary>constructer</summary>
        public Processor(string stName)
            : base()
        {
            // stName must not be null. The Name setter repeats the tab replacement, and m_stTitle
            // is only ever assigned through it.
            Name = stName.Replace('\t', ' ');
            m_bornTime = System.DateTime.Now;
        }

        /// <summary>
        /// Empty until Restore reads the Version record; then holds every number in that record.
        /// </summary>
        public int[] FileVersion
        {
            get { return m_FileVersions; }
        }
        public DateTime BornTime
        {
            get { return m_bornTime; }
        }

        /// <summary>
        /// Static: it sets GException.Silent for every Processor in the process at once.
        /// </summary>
        public static bool Silent
        {
            get { return GException.Silent; }
            set { GException.Silent = value; }
        }

        /// <summary>実行状態を返す </summary>
        public EXECUTION_STATUS ExecutionStatus
        {
            get { return m_fStatus; }
        }

        private object m_Tag = null;

        /// <summary> タグオブジェクト </summary>
        public object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        /// <summary> 時間を進める前の棒グラフの開始点の比率値を返す </summary>
        public double DerivativeRatio
        {
            get { return m_ratio; }
            set { m_ratio = value; }
        }

        public int FtCheckLimit
        {
            get { return m_FtCheckLimit; }
            set { m_FtCheckLimit = value; }
        }

        public double GetValueBeforeIntegration(Variable node)
        {
            // Non-integrated nodes report their stored Value. Integrated nodes ask the integrator
            // for its current value, so m_Integrator must exist, which holds only after a
            // non-steady Run has called InitiateSolver.
            if (node.IsFlagged(FLAG.INTEGRATED) == false)
            {
                return node.Value;
            }
            return m_Integrator.GetCurrentValue(node);
        }

        // ジェネラルな get; set;

        private double m_time;          // シミュレーション時間
        /// <summary> シミュレーション時間</summary>
        public double Time
        {
            get { return m_time; }
            set
            {
                // While a run is active Time only moves forward: with m_time at 5, setting 4 is
                // ignored and setting 6 is kept. Outside a run any value is accepted.
                if (ExecutionStatus == EXECUTION_STATUS.RUNNING)
                {
                    if (m_time <= value)
                    {
                        m_time = value;
                    }
                }
                else
                {
                    m_time = value;
                }
            }
        }

        private double m_timeLimit;    // シミュレーション執行時間
        /// <summary> シミュレーション時間限界</summary>
        public double TimeLimit
        {
            get { return m_timeLimit; }
            set { m_timeLimit = value; }
        }

        private double m_step;      // シミュレーション時間刻み幅
        /// <summary> シミュレーション刻み時間幅</summary>
        public double Step
        {
            get { return m_step; }
            set
            {
                // Negative values are dropped and the old step kept; zero is accepted. Run relies
                // on this when it derives the next step from OnIncrementTime.
                if (value >= 0)
                {
                    m_step = value;
                }
            }
        }

        /// <summary>この計算対象の名前</summary>
        public string Name
        {
            get { return m_stTitle; }
            // Tabs are replaced by spaces; a null value throws because Replace is called on it.
            set { m_stTitle = value.Replace('\t', ' '); }
        }

        /// <summary>定常状態計算</summary>
        public bool SteadyStateComputation
        {
            get { return m_fSteadyState; }
        }

        /// <summary> 解法指定 </summary>
        public EQUATION_SOLVER SolverMethod
        {
            get { return EQUATION_SOLVER.NEWTON; }
            set { }
        }

        /// <summary> 積分法指定 </summary>
        public INTEGRATOR IntegrationMethod
        {
            get { return m_fIntegrator; }
            set { m_fIntegrator = value; }
        }

        public int NumDivided
        {
            // Number of #T clones CutLoop appended to m_Variables; RestoreContents uses it to find
            // those clones at the end of the list.
            get { return m_divided; }
        }

        /// <summary> リーフ型の変数かどうかを返す </summary>
        public bool IsLeafVariable(Variable node)
        {
            // A node is a leaf when the loop search must not go through it: no right-side inputs,
            // a fixed value, an integrated value (except under BW_EULER), a targeted node or a
            // free node. The checks run in this order, so a fixed integrated node is a leaf even
            // under BW_EULER, while a targeted integrated node under BW_EULER is not.
            if (node.RightSideVariables.Count <= 0)
            {
                return true;
            }
            if (node.IsFixed())
            {
                return true;
            }
            if (node.IsIntegrated())
            {
                // 後退差分法の積分対象は sameTime により依存関係があっても後ろ向きに評価する
                // だから左辺に入ることもできるので、Loop 探索でリーフと扱う
                if (m_fIntegrator == INTEGRATOR.BW_EULER)
                {
                    return false;
                }
                return true;
            }
            if (node.IsTargeted())
            {
                return true;
            }
            if (node.IsFree())
            {
                return true;
            }
            return false;
        }

        #region 各種イベント

        /// <summary>保存操作のイベント（Save()を呼ぶ直前に起動）
        /// <para>変数を保存する以下で定義した手続きに対応し，モデルを記述するファイルは自動的に生成されるが，
        /// <br>コントロールパネルを保持するようなアプリケーションでは，その情報を追加する場合ある。そんな時に使ってください。</para></summary>
        public AtBeforeSave BeforeSave
        {
            get { return m_BeforeSave; }
            set { m_BeforeSave = value; }
        }
        /// <summary>
        /// A false result from the BeforeSave delegate makes Save and SaveContents return before
        /// writing any record.
        /// </summary>
        public delegate bool AtBeforeSave(Processor gr, TextWriter sw);
        private AtBeforeSave m_BeforeSave = null;

        /// <summary>保存操作のイベント（Save()を呼んだ直後に起動）
        /// <para>変数を保存する以下で定義した手続きに対応し，モデルを記述するファイルは自動的に生成されるが，
        /// <br>コントロールパネルを保持するようなアプリケーションでは，その情報を追加する場合ある。そんな時に使ってください。</para></summary>
        public AtAfterSave AfterSave
        {
            get { return m_AfterSave; }
            set { m_AfterSave = value; }
        }
        public delegate void AtAfterSave(Processor gr, TextWriter sw);
        private AtAfterSave m_AfterSave = null;

        /// <summary>回復操作のイベント（Restore()を呼ぶ直前に起動）
        /// <para>変数を再生する以下で定義した手続きに対応したモデルを記述するファイルを読んでから起動される</para>
        /// <para>ビューの初期化や，コントロールパネルを初期化するときに使う</para></summary>
        public AtBeforeRestore BeforeRestore
        {
            get { return m_BeforeRestore; }
            set { m_BeforeRestore = value; }
        }
        /// <summary>
        /// A false result from the BeforeRestore delegate makes Restore return before its lists are
        /// cleared, leaving the current model untouched; RestoreContents likewise returns before
        /// reading anything.
        /// </summary>
        public delegate bool AtBeforeRestore(Processor gr, TextReader sr);
        private AtBeforeRestore m_BeforeRestore = null;

        /// <summary>回復操作のイベント（Restore()を呼んだ直後に起動）
        /// <para>変数を再生する以下で定義した手続きに対応したモデルを記述するファイルを読んでから起動される</para>
        /// <para>ビューを作ったり，コントロールパネルに取っ手を貼り付けることに使う</para></summary>
        public AtAfterRestore AfterRestore
        {
            get { return m_AfterRestore; }
            set { m_AfterRestore = value; }
        }
        public delegate void AtAfterRestore(Processor gr, TextReader sr);
        private AtAfterRestore m_AfterRestore = null;

        /// <summary> 変数計算の直前の処理を記述するイベント</summary>
        public AtBeforeComputation BeforeComputation
        {
            get { return m_BeforeComputation; }
            set { m_BeforeComputation = value; }
        }
        public delegate bool AtBeforeComputation(Processor gr, double time, double step);
        private AtBeforeComputation m_BeforeComputation = null;
        /// <summary>メソッドのオーバーライドができるようイベント機構にすると同時に，
        /// virtual でも定義しました。</summary>
        public virtual bool OnBeforeComputation(Processor gr, double time, double step)
        {
            // Its own arguments are not forwarded: the delegate always receives this processor
            // with the current m_time and m_step. DeterminateOrder and Run both call it first, and
            // false makes either return TERMINATED_BY_USER.
            if (m_BeforeComputation != null)
            {
                return m_BeforeComputation(this, m_time, m_step);
            }
            return true;
        }

        /// <summary> 計算が終わった時に行う処理を記述するイベント </summary>
        public AtAfterComputation AfterComputation
        {
            get { return m_AfterComputation; }
            set { m_AfterComputation = value; }
        }
        public delegate void AtAfterComputation(Processor gr, double time, double step);
        private AtAfterComputation m_AfterComputation = null;
        /// <summary>
        /// Called from the finally blocks of DeterminateOrder and Run, so it fires after success,
        /// failure and user termination alike; like the Before hook it passes this, m_time and
        /// m_step instead of its own arguments.
        /// </summary>
        public virtual void OnAfterComputation(Processor gr, double time, double step)
        {
            if (m_AfterComputation != null)
            {
                m_AfterComputation(this, m_time, m_step);
            }
        }

        /// <summary> 代数計算の直前に呼ばれるイベント</summary>
        public AtBeforeAlgebraicComputation BeforeAlgebraicComputation
        {
            get { return m_BeforeAlgebraic; }
            set { m_BeforeAlgebraic = value; }
        }
        public delegate bool AtBeforeAlgebraicComputation(Processor gr, double time, double step, FLAG f);
        private AtBeforeAlgebraicComputation m_BeforeAlgebraic = null;
        /// <summary>
        /// f carries the stage flags of the coming pass (COMPUTED_EVERY_TIME plus print, final or
        /// initial stage bits); a false result stops Run with TERMINATED_BY_USER.
        /// </summary>
        public virtual bool OnBeforeAlgebraicComputation(Processor gr, double time, double step, FLAG f)
        {
            if (m_BeforeAlgebraic != null)
            {
                return m_BeforeAlgebraic(this, m_time, m_step, f);
            }
            return true;
        }

        /// <summary> 連立代数計算の直前に呼ばれるイベント</summary>
        public AtBeforeBlockComputation BeforeBlockComputation
        {
            get { return m_BeforeBlockComputation; }
            set { m_BeforeBlockComputation = value; }
        }
        /// <summary>
        /// BeforeBlockComputation イベントが持つ delegate
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="seq">計算する変数のリスト（ある特定のタイミング）</param>
        /// <param name="time"> シミュレーション時間</param>
        /// <param name="step"> シミュレーションステップ時間</param>
        /// <param name="n"> ブロックの大きさ</param>
        /// <param name="non_zeros"> その Jacobian 行列中の非 0 の要素数</param>
        /// <returns>計算を許可する場合には true</returns>
        public delegate bool AtBeforeBlockComputation(Processor gr, List<Variable> seq, int ixStart, int ixEnd, double time, double step, int n, int non_zeros);
        private AtBeforeBlockComputation m_BeforeBlockComputation = null;
        /// <summary>
        /// Unlike the time-step hooks, this forwards its own arguments, gr included, unchanged;
        /// ixStart and ixEnd bound the block's entries in seq.
        /// </summary>
        public virtual bool OnBeforeBlockComputation(Processor gr, List<Variable> seq, int ixStart, int ixEnd, double time, double step, int n, int non_zeros)
        {
            if (m_BeforeBlockComputation != null)
            {
                m_BeforeBlockComputation(gr, seq, ixStart, ixEnd, time, step, n, non_zeros);
            }
            return true;
        }

        public AtAfterBlockComputation AfterBlockComputation
        {
            get { return m_AfterBlockComputation; }
            set { m_AfterBlockComputation = value; }
        }
        public delegate void AtAfterBlockComputation(Processor gr, List<Variable> seq, int ixStart, int ixEnd, double time, double step, int nIterations);
        private AtAfterBlockComputation m_AfterBlockComputation = null;
        public virtual void OnAfterBlockComputation(Processor gr, List<Variable> seq, int ixStart, int ixEnd, double time, double step, int nIterations)
        {
            if (m_AfterBlockComputation != null)
            {
                m_AfterBlockComputation(gr, seq, ixStart, ixEnd, time, step, nIterations);
            }
        }

        /// <summary> 代数計算の直後に呼ばれるイベント</summary>
        public AtAfterAlgebraicComputation AfterAlgebraicComputation
        {
            get { return m_AfterAlgebraic; }
            set { m_AfterAlgebraic = value; }
        }
        public delegate void AtAfterAlgebraicComputation(Processor gr, double time, double step, FLAG f);
        private AtAfterAlgebraicComputation m_AfterAlgebraic = null;

        public virtual void OnAfterAlgebraicComputation(Processor gr, double time, double step, FLAG f)
        {
            if (m_AfterAlgebraic != null)
            {
                m_AfterAlgebraic(this, m_time, m_step, f);
            }
        }

        public AtBeforeIntegration BeforeIntegration
        {
            get { return m_BeforeIntegration; }
            set { m_BeforeIntegration = value; }
        }
        public delegate bool AtBeforeIntegration(Processor gr, double time, double step, FLAG f);
        private AtBeforeIntegration m_BeforeIntegration = null;
        /// <summary>
        /// Run calls this only in transient runs with an integrator other than BW_EULER; false
        /// skips Integrate for that step, but OnAfterIntegration still fires.
        /// </summary>
        public virtual bool OnBeforeIntegration(Processor gr, double time, double step, FLAG f)
        {
            if (m_BeforeIntegration != null)
            {
                return m_BeforeIntegration(this, m_time, m_step, f);
            }
            return true;
        }

        public AtAfterIntegration AfterIntegration
        {
            get { return m_AfterIntegration; }
            set { m_AfterIntegration = value; }
        }
        public delegate void AtAfterIntegration(Processor gr, double time, double step, FLAG f);
        private AtAfterIntegration m_AfterIntegration = null;
        public virtual void OnAfterIntegration(Processor gr, double time, double step, FLAG f)
        {
            if (m_AfterIntegration != null)
            {
                m_AfterIntegration(this, m_time, m_step, f);
            }
        }

        public AtIncrementTime IncrementTime
        {
            get { return m_TimeIncrementer; }
            set { m_TimeIncrementer = value; }
        }
        public delegate double AtIncrementTime(Processor gr, double time, double step, double endTime);
        private AtIncrementTime m_TimeIncrementer = null;
        /// <summary>
        /// Returns the next time point, not a step: Run subtracts the current time from the result.
        /// The default adds step, giving fixed-size steps.
        /// </summary>
        public virtual double OnIncrementTime(Processor gr, double time, double step, double endTime)
        {
            if (m_TimeIncrementer != null)
            {
                return m_TimeIncrementer(gr, time, step, endTime);
            }
            return time + step;
        }

        public AtIsPrintTime IsPrintTime
        {
            get { return m_IsPrintTime; }
            set { m_IsPrintTime = value; }
        }
        public delegate bool AtIsPrintTime(Processor gr, double time, double step, double endTime);
        private AtIsPrintTime m_IsPrintTime = null;
        /// <summary>
        /// Without a delegate no step counts as a print time, so Run never adds COMPUTED_PRINT_TIME
        /// to the stage flags.
        /// </summary>
        public virtual bool OnIsPrintTime(Processor gr, double time, double step, double endTime)
        {
            if (m_IsPrintTime != null)
            {
                return m_IsPrintTime(gr, time, step, endTime);
            }
            return false;
        }

        #endregion

        #region Modeling Method

        /// <summary>
        /// The live list, not a copy: adding or removing through it changes the model, and
        /// DeterminateOrder has to run again before Run.
        /// </summary>
        public List<Variable> Variables
        {
            get { return m_Variables; }
        }

        /// <summary>
        /// Skips nodes the list already contains by List equality, so registering the same object
        /// twice keeps one entry; each Contains is a linear scan.
        /// </summary>
        public void AddVariables(params Variable[] nodes)
        {
            foreach (Variable node in nodes)
            {
                if (m_Variables.Contains(node) == false)
                {
                    m_Variables.Add(node);
                }
            }
        }

        public Variable Variable(int i)
        {
            // Out-of-range indices give null instead of an exception.
            if (i < 0 || i >= m_Variables.Count)
            {
                return null;
            }
            return m_Variables[i];
        }

        public Variable Variable(string stName)
        {
            // Linear search returning the first node with an exactly equal name, or null; names
            // are not checked for uniqueness, so a later node with the same name cannot be found
            // here.
            for (int i = 0; i < m_Variables.Count; i++)
            {
                if (m_Variables[i].Name == stName)
                {
                    return m_Variables[i];
                }
            }
            return null;
        }

        /// <summary> 指定した名前の変数を返す </summary>
        public int VariableIndex(string stName)
        {
            // Returns the position of the first name match, or -1 when there is none.
            for (int i = 0; i < m_Variables.Count; i++)
            {
                if (m_Variables[i].Name == stName)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary> 指定した名前の変数を返す </summary>
        public int VariableIndex(Variable node)
        {
            // Compares references, so a different object with the same name does not match; -1
            // when absent.
            for (int i = 0; i < m_Variables.Count; i++)
            {
                if (m_Variables[i] == node)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary> 計算順序（の変数リスト）を返す </summary>
        public List<Variable> ComputingOrder
        {
            // The live sequence list built by AlgebraicSequence; Reset and Sieve empty it.
            get { return m_AlgSequence; }
        }

        #endregion

        #region 処理メソッド

        /// <summary> RESULT の説明文字列を返す </summary>
        public static string ResultString(RESULT res)
        {
            // Values without a case, such as ERROR_UNDEFINED, fall to the default SYSTEM_ERROR
            // text.
            switch (res)
            {
                case RESULT.OK:
                    return "OK: 処理は正常に終了しました。";
                case RESULT.ERROR_LIC_VIOLATION:
                    return "ERROR_LIC_VIOLATION: 評価版の制限を超えました。";
                case RESULT.ERROR_FLAG:
                    return "ERROR_FLAG: 変数フラグに誤りがあります。";
                case RESULT.ERROR_NO_REQUIRED:
                    return "ERROR_NO_REQUIRED: 印刷指定（R-型変数）がありません。";
                case RESULT.ERROR_FT_NUMBER:
                    return "ERROR_FT_NUMBER: 連結成分中のF-型とT-型変数の数が一致しません。";
                case RESULT.ERROR_FT_ROUTE:
                    return "ERROR_FT_ROUTE: 連結成分中のF-型からT-型変数に至るルートに重複があります。";
                case RESULT.ERROR_SINGULAR_JACOBIAN:
                    return "ERROR_SINGULAR_JACOBIAN: Jacobian行列が特異（行列式がゼロ）になりました。";
                case RESULT.ERROR_NO_CONVERGENCE:
                    return "ERROR_NO_CONVERGENCE: 繰り返し計算で収束しませんでした。";
                case RESULT.ERROR_UNABLE_TO_COMPUTE:
                    return "ERROR_UNABLE_TO_COMPUTE: 計算式（delegate）が与えられていないので値が計算できない変数があります。";
                case RESULT.TERMINATED_BY_USER:
                    return "TERMINATED_BY_USER: 要求により処理が中断されました。";
                case RESULT.ERROR_ILLEGAL_SAVE:
                    return "ERROR_ILLEGAL_SAVE: Save() が失敗しました。";
                case RESULT.ERROR_ILLEGAL_RESTORE:
                    return "ERROR_ILLEGAL_RESTORE: Restore() が失敗しました。";
                case RESULT.ERROR_ILLEGAL_OBJECT:
                    return "ERROR_ILLEGAL_OBJECT: Variable を継承していないか正しくないオブジェクトです。";
                case RESULT.ERROR_EOF:
                    return "ERROR_EOF: 読み込み中にEOFに達しました。";
                case RESULT.ERROR_VARIABLE_REGISTRATION:
                    return "Variableは登録されていないか、２重に登録されています。";
                default:
                    return "SYSTEM_ERROR: 識別できないエラーです!!";
            }
        }

        /// <summary>
        /// Transient mode; DeterminateOrder(true) performs the steady-state analysis.
        /// </summary>
        public RESULT DeterminateOrder()
        {
            return DeterminateOrder(false);
        }

        /// <summary>変数のフラグをチェックする</summary>
        private bool CheckFlag(Variable node)
        {
            // Rejects conflicting user flags: SET combined with the TARGETED|INTEGRATED test, a
            // targeted or integrated node with no right-side inputs, and a node both integrated
            // and targeted. DeterminateOrder turns a false result into ERROR_FLAG.
            if (node.IsFlagged(USERFLAG.SET) && node.IsFlagged(USERFLAG.TARGETED | USERFLAG.INTEGRATED))
            {
                return false;
            }
            if (node.IsFlagged(USERFLAG.TARGETED))
            {
                if (node.RightSideVariables.Count <= 0)
                {
                    return false;
                }
            }
            if (node.IsFlagged(USERFLAG.INTEGRATED))
            {
                if (node.RightSideVariables.Count <= 0)
                {
                    return false;
                }
                if (node.IsFlagged(USERFLAG.TARGETED))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary> Process Generate に関連する FLAG をリセットする </summary>
        public void Reset()
        {
            // Brings the model back to its user-defined state: nodes flagged DIVIDED_T are
            // removed, every remaining node keeps only its FLAGS_FOR_USER bits, and the F/T lists,
            // the sequence, scores and labels are emptied.
            int i = 0;
            m_divided = 0;

            while (i < m_Variables.Count)
            {
                // i is not advanced after RemoveAt, because the next node has moved into position
                // i.
                if (m_Variables[i].Is(FLAG.DIVIDED_T))
                {
                    m_Variables.RemoveAt(i);
                    continue;
                }
                m_Variables[i].m_Flag &= FLAG.FLAGS_FOR_USER;
                i++;
            }
            m_VariableTs.Clear();
            m_VariableFs.Clear();
            m_AlgSequence.Clear();
            ClearScore();
            ClearLabel();
        }

        public void ResetIndex()
        {
            // Index becomes each node's position in m_Variables and OrderIndex its position in
            // m_AlgSequence, or -1 for nodes outside the sequence. Save stores the sequence as
            // these Index values, so it calls this first.
            for (int i = 0; i < m_Variables.Count; i++)
            {
                m_Variables[i].Index = i;
                m_Variables[i].OrderIndex = -1;
            }
            if (m_AlgSequence == null)
            {
                return;
            }
            for (int j = 0; j < m_AlgSequence.Count; j++)
            {
                m_AlgSequence[j].OrderIndex = j;
            }
        }
        /// <summary>
        /// モデルを再構成する　モデル定義が変更されたときには、実行前に呼ぶ必要がある。
        /// </summary>
        /// <param name="fSteadyState">定常状態計算モードなら真</param>
        /// <returns>正常終了なら、RESULT.OK, エラーが生じたなら、それを原因とした RESULT を返す</returns>
        public RESULT DeterminateOrder(bool fSteadyState)
        {
            RESULT iRet = RESULT.OK;
            // Status returns to INACTIVE on every exit path, the early returns included, through
            // the finally block.
            m_fSteadyState = fSteadyState;
            m_fStatus = EXECUTION_STATUS.GRAPH_PROCESSING;

            try
            {
                m_divided = 0;
                LogString("\n");
                LogWriteLine("DeterminateOrder(" + fSteadyState + ") 開始");
                // A false answer returns from inside the try, so the finally still clears the
                // stack, resets indices and fires OnAfterComputation.
                if (OnBeforeComputation(this, m_time, m_step) == false)
                {
                    m_fStatus = EXECUTION_STATUS.INACTIVE;
                    return RESULT.TERMINATED_BY_USER;
                }

                // Reset runs first so clones and analysis flags from a previous call do not leak
                // into this one.
                Reset();

                // An empty model reports ERROR_NO_REQUIRED, the code Sieve also uses when no node
                // is REQUIRED.
                if (m_Variables.Count <= 0)
                {
                    m_fStatus = EXECUTION_STATUS.INACTIVE;
                    return RESULT.ERROR_NO_REQUIRED;
                }

                // First sweep: every entry and every right-side reference must be non-null and
                // every node must pass CheckFlag; SELECTED is set on each node as it passes and
                // cleared after the sweep.
                foreach (Variable var in m_Variables)
                {
                    if (var == null)
                    {
                        GException.Throw(RESULT.ERROR_VARIABLE_REGISTRATION, "null の変数が登録されています。");
                    }
                    foreach (Variable parent in var.RightSideVariables)
                    {
                        if (parent == null)
                        {
                            GException.Throw(RESULT.ERROR_VARIABLE_REGISTRATION, "変数 " + var.Name + " の右辺に null が登録されています。");
                        }
                    }
                    if (var.IsSelected() && !var.IsSelected())
                    {
                        GException.Throw(RESULT.ERROR_VARIABLE_REGISTRATION,
                            "Variable[" + var.Name + "] は重複して登録されています。");
                    }

                    var.SetSelect(true);

                    if (CheckFlag(var) == false)
                    {
                        GException.Throw(RESULT.ERROR_FLAG, "Variable[" + var.Name + "] のフラグの組み合わせがあいまいです。");
                    }
                }
                ClearSelected();

                // Sized to the variable count and kept only for this call; the finally block
                // clears and drops it.
                m_nodeStack = new GStack(m_Variables.Count);

                ClearChecked();
                // Every registered node is marked SELECTED so the walk below can tell registered
                // inputs from unregistered ones.
                foreach (Variable node in m_Variables)
                {
                    node.SetSelect(true);
                }
                // Depth-first walk over right sides from each node in turn: a parent without
                // SELECTED is not in m_Variables and raises ERROR_VARIABLE_REGISTRATION. CHECKED
                // is not cleared between starting nodes, so each parent is pushed at most once
                // across the whole sweep; each walk ends when Pop yields null.
                foreach (Variable node in m_Variables)
                {
                    node.SetCheck(true);
                    Variable w = node, v;
                    do
                    {
                        foreach (Variable parent in w.RightSideVariables)
                        {
                            if (parent.IsSelected() == false)
                            {
                                GException.Throw(RESULT.ERROR_VARIABLE_REGISTRATION, "Variable[" + parent.Name + "] は登録されていません。");
                            }
                            if (parent.IsChecked() == false)
                            {
                                m_nodeStack.Push(parent);
                            }
                            parent.SetCheck(true);
                        }
                        v = m_nodeStack.Pop();
                        w = v;
                    } while (v != null);
                }
                ClearSelected();
                ClearChecked();

                #region setting
                List<Variable> parents; ;
                // For each integrated node, the inputs it integrates get DERIVATIVE. In
                // steady-state mode the integrated node also gets INTEGRATED_F, and each of those
                // inputs gets DERIVATIVE_T with its value forced to 0.0.
                foreach (Variable event1 in m_Variables)
                {
                    if (event1.IsFlagged(FLAG.INTEGRATED))
                    {
                        parents = event1.GetRightSideVariables(false);
                        if (m_fSteadyState)
                        {
                            event1.SetFlag(FLAG.INTEGRATED_F);
                        }
                        if (parents == null)
                        {
                            continue;
                        }
                        foreach (Variable parent in parents)
                        {
                            parent.SetFlag(FLAG.DERIVATIVE);
                            if (m_fSteadyState)
                            {
                                parent.SetFlag(FLAG.DERIVATIVE_T);
                                parent.Value = 0.0;
                            }
                        }
                    }
                }
                #endregion
                // The passes must run in this order, since each reads flags, scores, labels or
                // lists left by the one before. Sieve decides which nodes are ALIVE and which are
                // T or F, and fails when their counts differ.
                iRet = Sieve();
                LogVariables("不要な変数の削除処理: " + ResultString(iRet));
                if (iRet != RESULT.OK)
                {
                    m_fStatus = EXECUTION_STATUS.INACTIVE;
                    return iRet;
                }

                // CutLoop returns no result; it adds T/F pairs for the loops that remain, and its
                // outcome is only logged.
                CutLoop();
                LogVariables("ループの検出:");

                // CheckAtoG pairs every T with a distinct F; a failed pairing ends the analysis
                // with ERROR_FT_ROUTE.
                iRet = CheckAtoG();
                LogFT("<F>-<T>のチェック:" + ResultString(iRet));
                if (iRet != RESULT.OK)
                {
                    m_fStatus = EXECUTION_STATUS.INACTIVE;
                    return iRet;
                }

                // The last three passes return no result code; they build the block order, the
                // algebraic sequence and the timing flags.
                BlockTriangularization();
                LogOrderedAG("ブロック三角化");

                AlgebraicSequence();
                LogComputationSequence("代数計算の計算順序決定 ");

                TimaticSequence();
                LogComputationSequence("時間に関する計算順序決定 ");
            }
            catch (GException ex)
            {
                // A GException carries its own RESULT, which becomes the return value; any other
                // exception maps to ERROR_UNDEFINED.
                LogString("\nError:" + ex.Message);
                LogString("\n");
                m_fStatus = EXECUTION_STATUS.INACTIVE;
                iRet = ex.result;
            }
            catch (Exception ex)
            {
                LogString("\nUndefined error:" + ex.Message);
                LogString("\n");
                m_fStatus = EXECUTION_STATUS.INACTIVE;
                iRet = RESULT.ERROR_UNDEFINED;
            }
            finally
            {
                #region 原因不明のエラーで走査スタックが未解放になる可能性があったので修正
                if (m_nodeStack != null)
                {
                    m_nodeStack.Clear();
                }
                m_nodeStack = null;
                #endregion
                // Runs on every exit, so Index and OrderIndex match the lists even after a
                // failure, including the clones CutLoop appended.
                ResetIndex();
                OnAfterComputation(this, m_time, m_step);
                m_fStatus = EXECUTION_STATUS.INACTIVE;
                LogWriteLine("DeterminateOrder() 終了");
            }

            return iRet;
        }

        /// <summary> 指定したフラグを全ての変数からクリアする </summary>
        private void ClearFlag(FLAG flag)
        {
            foreach (Variable node in m_Variables)
            {
                node.ClearFlag(flag);
            }
        }

        /// <summary> 対象の右辺数を ０ にクリアする </summary>
        private void ClearRightSideCounter()
        {
            // Called before the depth-first walks that step through right sides with
            // GetNextRightSideVariable.
            foreach (Variable node in m_Variables)
            {
                node.RightSideCounter = 0;
            }
        }

        /// <summary> 対象の右辺から到達したかどうかのフラグ（CHECKED）をクリアする  </summary>
        private void ClearChecked()
        {
            foreach (Variable node in m_Variables)
            {
                node.ClearFlag(FLAG.CHECKED);
            }
        }

        /// <summary> DeterminateOrder() で生じた選択フラグ（SELECTED）をクリアする  </summary>
        private void ClearSelected()
        {
            foreach (Variable node in m_Variables)
            {
                node.ClearFlag(FLAG.SELECTED);
            }
        }

        /// <summary> - Score - を０クリアする  </summary>
        private void ClearScore()
        {
            // Also empties m_ScoredVariables, which SetScore and AddScore refill as scores move
            // away from zero.
            foreach (Variable node in m_Variables)
            {
                node.Score = 0;
            }
            m_ScoredVariables.Clear();
        }

        /// <summary> Score に値を設定する </summary>
        private void SetScore(Variable node, int s)
        {
            // A node joins m_ScoredVariables when its score moves away from zero, so later scans
            // by score can walk that list instead of all variables.
            if (node.Score == 0)
            {
                m_ScoredVariables.Add(node);
            }
            node.Score = s;
        }

        /// <summary> Score に値を追加する </summary>
        private void AddScore(Variable node, int s)
        {
            if (node.Score == 0)
            {
                m_ScoredVariables.Add(node);
            }
            node.Score += s;
        }

        /// <summary> - Label - を null クリアする  </summary>
        private void ClearLabel()
        {
            foreach (Variable node in m_Variables)
            {
                node.Label = null;
            }
        }

        /// <summary> 全ての Score に新しい値を再設定する </summary>
        private void ReplaceAllScore(int vOld, int vNew)
        {
            // Merges two score groups: every node in m_ScoredVariables holding vOld takes vNew.
            // Example: with scores a=1, b=1, c=2, ReplaceAllScore(1, 2) leaves all three at 2.
            foreach (Variable node in m_ScoredVariables)
            {
                if (node.Score == vOld)
                {
                    node.Score = vNew;
                }
            }
        }

        /// <summary> 波及型のフラグ伝播 </summary>
        private int PropagateFlag(FLAG flag, bool fComplete, bool fTreatIasS)
        {
            return PropagateFlag(flag, flag, fComplete, fTreatIasS);
        }

        /// <summary>
        /// Repeats full sweeps until one sweep changes nothing. With fComplete, a node gets flagSet
        /// when all of its right sides (as listed for fTreatIasS) pass the flag test; without it,
        /// one passing right side is enough. Nodes with a null or empty right-side list never gain
        /// the flag here. Returns the number of nodes that passed the test in the final sweep.
        /// </summary>
        private int PropagateFlag(FLAG flag, FLAG flagSet, bool fComplete, bool fTreatIasS)
        {
            bool fLoop = true;
            int counter = 0;

            while (fLoop)
            {
                fLoop = false;
                counter = 0;
                foreach (Variable node in m_Variables)
                {
                    if (node.IsFlagged(flag))
                    {
                        counter++;
                        continue;
                    }
                    List<Variable> parents = node.GetRightSideVariables(fTreatIasS);
                    if (parents == null)
                    {
                        continue;
                    }
                    if (parents.Count <= 0)
                    {
                        continue;
                    }
                    bool there = false;
                    int i = 0;
                    // Example: node A with right sides B (flagged) and C (not). With fComplete the
                    // loop breaks at C, i stays below Count and A is left alone; without it, the
                    // loop stops at B with there set and A is flagged.
                    for (; i < parents.Count; i++)
                    {
                        if (parents[i].IsFlagged(flag))
                        {
                            if (fComplete)
                            {
                                continue;
                            }
                            there = true;
                            break;
                        }
                        else
                        {
                            if (fComplete)
                            {
                                break;
                            }
                        }
                    }
                    if (fComplete && i >= parents.Count)
                    {
                        there = true;
                    }
                    if (there)
                    {
                        node.SetFlag(flagSet);
                        fLoop = true;
                    }
                }
            }
            return counter;
        }


        /// <summary> 
        /// リストにある変数の取捨選択を行う。
        /// </summary>
        /// <returns>要求変数がなければ、RESULT.ERROR_NO_REQUIRED。F-型と T-型の数が一致しなければ、RESULT.ERROR_FT_NUMBER を返す</returns>
        private RESULT Sieve()
        {
            // Starts from empty pair lists, sequence and scores, since the lists filled below must
            // not keep entries from an earlier pass.
            m_VariableTs.Clear();
            m_VariableFs.Clear();
            m_AlgSequence.Clear();
            ClearScore();

            Variable right, top;
            int iRequired = 0;
            foreach (Variable node in m_Variables)
            {
                if (node.IsFlagged(FLAG.REQUIRED))
                {
                    iRequired++;
                }
            }
            // Without at least one REQUIRED node nothing can be made alive, so the pass stops with
            // ERROR_NO_REQUIRED.
            if (iRequired <= 0)
            {
                return RESULT.ERROR_NO_REQUIRED;
            }

            foreach (Variable node in m_Variables)
            {
                // A targeted node with no inputs gets ST. Nodes passing the TARGETED|SET test
                // become FIXED when VOLATILE and CONSTANT otherwise.
                if (node.IsFlagged(FLAG.TARGETED) && node.RightSideVariables.Count <= 0)
                {
                    node.SetFlag(FLAG.ST);
                }
                if (node.IsFlagged(FLAG.TARGETED | FLAG.SET))
                {
                    if (node.IsFlagged(FLAG.VOLATILE))
                    {
                        node.SetFlag(FLAG.FIXED);
                    }
                    else
                    {
                        node.SetFlag(FLAG.CONSTANT);
                    }
                }
            }

            #region Fixed の波及
            // CONSTANT spreads to every node whose right sides are all constant, repeated until
            // nothing changes.
            PropagateFlag(FLAG.CONSTANT, true, false);
            // 後退差分法による厳密解は得ないので抑える
            if (m_fIntegrator != INTEGRATOR.BW_EULER)
            {
                // Outside BW_EULER, integrated nodes join the constant ones as FIXED, since within
                // one algebraic pass their values are set by the integrator and not computed;
                // FIXED then spreads in the same way.
                foreach (Variable node in m_Variables)
                {
                    if (node.IsIntegrated() || node.IsFlagged(FLAG.CONSTANT))
                    {
                        node.SetFlag(FLAG.FIXED);
                    }
                }
                PropagateFlag(FLAG.FIXED, true, false);
            }
            #endregion

            #region 初期値を計算するために右辺から数えた値を割り振る
            // Counts targeted nodes with inputs; a targeted node whose right-side list is null or
            // empty gets ST instead and is not counted.
            int nTargeted = 0;
            foreach (Variable node in m_Variables)
            {
                if (node.IsTargeted() == false)
                {
                    continue;
                }
                List<Variable> vs = node.GetRightSideVariables(false);
                if (vs == null || vs.Count <= 0)
                {
                    node.SetFlag(FLAG.ST);
                }
                else
                {
                    nTargeted++;
                }
            }

            // Groups nodes by score: each targeted node starts a new score, and a depth-first walk
            // over its non-constant inputs gives that score to the stacked path whenever it
            // reaches an already scored node or a node that CanBeFree, merging the older group in
            // with ReplaceAllScore. Example: T1 reaches x through a, so T1, a, x get 1; T2 then
            // reaches x through b, score 1 is replaced by 2, and T1, a, x, b, T2 all end at 2.
            int score = 0;
            if (nTargeted > 0)
            {
                foreach (Variable node in m_Variables)
                {
                    if (node.IsTargeted() == false)
                    {
                        continue;
                    }
                    m_nodeStack.Clear();
                    ClearRightSideCounter();
                    SetScore(node, ++score);
                    m_nodeStack.Push(node);
                    while ((top = m_nodeStack.Peek()) != null)
                    {
                        while ((right = top.GetNextRightSideVariable(false)) != null)
                        {
                            // Constant inputs are skipped, as nothing below them needs solving.
                            if (right.IsFlagged(FLAG.CONSTANT))
                            {
                                continue;
                            }
                            if (right.Score == 0)
                            {
                                m_nodeStack.Push(right);
                                top = right;
                            }
                            else
                            {
                                ReplaceAllScore(right.Score, score);
                                SetScore(top, score);
                                foreach (Variable stacked in m_nodeStack)
                                {
                                    SetScore(stacked, score);
                                }
                            }
                        }
                        if (top.CanBeFree())
                        {
                            if (top.Score != 0)
                            {
                                ReplaceAllScore(top.Score, score);
                            }
                            SetScore(top, score);
                            foreach (Variable stacked in m_nodeStack)
                            {
                                SetScore(stacked, score);
                            }
                        }
                        m_nodeStack.Pop();
                    }
                }
            }

            #endregion

            #region 要求変数から辿れる変数をライブにする
            // Marks ALIVE everything a REQUIRED node depends on. The walk marks a targeted input
            // alive but does not descend through it, and whenever it meets a scored node it also
            // revives every node sharing that score, so a group found through one member is kept
            // whole.
            foreach (Variable node in m_Variables)
            {
                if (node.IsFlagged(FLAG.REQUIRED) == false)
                {
                    continue;
                }
                m_nodeStack.Clear();
                ClearRightSideCounter();
                node.SetFlag(FLAG.ALIVE);
                m_nodeStack.Push(node);
                // A scored REQUIRED node revives its whole score group at once.
                if (node.Score != 0)
                {
                    int sRequired = node.Score;
                    foreach (Variable other in m_Variables)
                    {
                        if (other.Score == sRequired)
                        {
                            other.SetFlag(FLAG.ALIVE);
                        }
                    }
                }
                while ((top = m_nodeStack.Peek()) != null)
                {
                    while ((right = top.GetNextRightSideVariable(false)) != null)
                    {
                        right.SetFlag(FLAG.ALIVE);
                        if (right.IsTargeted())
                        {
                            continue;
                        }
                        if (right.Score != 0)
                        {
                            int s = right.Score;
                            foreach (Variable scored in m_ScoredVariables)
                            {
                                if (scored.Score == s)
                                {
                                    scored.SetFlag(FLAG.ALIVE);
                                }
                            }
                        }
                        m_nodeStack.Push(right);
                        top = right;
                    }
                    m_nodeStack.Pop();
                }
            }

            // Second spread: from every node now alive, including those revived only through score
            // groups, the non-targeted inputs are walked and marked alive too.
            ClearRightSideCounter();
            foreach (Variable node in m_Variables)
            {
                if (node.IsFlagged(FLAG.ALIVE) == false)
                {
                    continue;
                }
                m_nodeStack.Clear();
                m_nodeStack.Push(node);
                while ((top = m_nodeStack.Peek()) != null)
                {
                    while ((right = top.GetNextRightSideVariable(false)) != null)
                    {
                        if (right.IsTargeted())
                        {
                            continue;
                        }
                        right.SetFlag(FLAG.ALIVE);
                        m_nodeStack.Push(right);
                        top = right;
                    }
                    m_nodeStack.Pop();
                }
            }
            #endregion

            // Alive nodes that CanBeFree become FREE, the unknowns of the equations; an alive
            // targeted node whose first input is not alive gets ST.
            foreach (Variable node in m_Variables)
            {
                if (node.IsFlagged(FLAG.ALIVE) == false)
                {
                    continue;
                }
                if (node.CanBeFree())
                {
                    node.SetFlag(FLAG.FREE);
                }
                else if (node.IsTargeted())
                {
                    List<Variable> vs = node.GetRightSideVariables(false);
                    if (vs != null && !vs[0].IsFlagged(FLAG.ALIVE))
                    {
                        node.SetFlag(FLAG.ST);
                    }
                }
            }

            // Each alive targeted node becomes a T entry and each alive free node an F entry.
            // Every T needs its own F, so unequal counts give ERROR_FT_NUMBER; the later passes
            // rely on the two lists having equal length.
            foreach (Variable node in m_Variables)
            {
                if (node.IsFlagged(FLAG.ALIVE) == false)
                {
                    continue;
                }
                if (node.IsTargeted())
                {
                    m_VariableTs.Add(new VariableT(node));
                }
                else if (node.IsFree())
                {
                    m_VariableFs.Add(new VariableF(node));
                }
            }
            if (m_VariableTs.Count != m_VariableFs.Count)
            {
                return RESULT.ERROR_FT_NUMBER;
            }

            return RESULT.OK;
        }

        /// <summary>
        /// Spreads CHECKED backwards to inputs whose dependents are all checked. Each round sets
        /// every node's Score to the number of alive non-leaf nodes listing it as an input, then
        /// lowers the score of each unchecked input of every checked alive non-leaf node; an input
        /// reaching zero is checked. Example: P used by checked A and B goes from 2 to 0 and is
        /// checked; if unchecked C also uses P it stays at 1. Rounds repeat while any node was
        /// checked.
        /// </summary>
        private void TrimChecked()
        {
            bool finished = false;
            do
            {
                finished = false;
                ClearScore();
                // Scores are bumped directly here, not through AddScore, so m_ScoredVariables
                // stays empty during trimming.
                foreach (Variable node in m_Variables)
                {
                    if (node.IsAlive() == false) continue;
                    if (IsLeafVariable(node)) continue;
                    foreach (Variable parent in node.RightSideVariables)
                    {
                        parent.Score += 1;
                    }
                }
                foreach (Variable node in m_Variables)
                {
                    if (node.IsAlive() == false)
                    {
                        continue;
                    }
                    if (IsLeafVariable(node))
                    {
                        continue;
                    }
                    if (node.IsChecked() == false)
                    {
                        continue;
                    }

                    foreach (Variable parent in node.RightSideVariables)
                    {
                        if (parent.IsChecked() == false)
                        {
                            parent.Score -= 1;
                            if (parent.Score <= 0)
                            {
                                parent.SetCheck(true);
                                finished = true;
                            }
                        }
                    }
                }
            }
            while (finished);
        }

        /// <summary> デッドロックを解消 </summary>
        private void CutLoop()
        {
            #region 再初期化
            ClearScore();
            ClearChecked();

            ClearSelected();
            ClearRightSideCounter();
            #endregion

            #region Node をストレートに左辺から右辺に辿って到達したなら、Processor.FLAG.SELECTED, Processor.FLAG.CHECKED を設定
            // 収束後の解として使わない変数はチェック済みとして扱う
            foreach (Variable node in m_Variables)
            {
                if (node.IsFlagged(FLAG.ALIVE) == false || IsLeafVariable(node))
                {
                    node.SetFlag(FLAG.CHECKED);
                }
                else
                {
                    node.ClearFlag(FLAG.CHECKED);
                }
            }
            // TrimChecked then also checks inputs whose every alive non-leaf dependent is already
            // checked.
            TrimChecked();
            #endregion

            #region ブロック三角化のため、Free 型の変数に Targeted 型の変数を対にする
            // T-型のノードを生成
            Variable nodeT;
            // Each round first spreads CHECKED to nodes whose inputs are all checked; when every
            // node is checked no loop is left. Otherwise the open nodes lie on or behind a loop,
            // and one of them is split into a T/F pair, which checks it and lets the spread go
            // further in the next round.
            while (true)
            {
                if (PropagateFlag(FLAG.CHECKED, true, TreatIasS()) >= m_Variables.Count)
                {
                    break;
                }
                Variable comp = null, divisible = null, indivisible = null;
                int NumComp = 0, NumDivisible = 0, NumIndivisible = 0;

                ClearScore();
                ClearSelected();
                bool f;
                // Scores the open nodes: each inner round marks the first open node SELECTED, adds
                // 1 to every open node's score and spreads SELECTED through nodes whose inputs all
                // pass the CHECKED|SELECTED test; rounds repeat until that test covers every node,
                // so a node's score counts the rounds it stayed open.
                do
                {
                    f = true;
                    foreach (Variable node in m_Variables)
                    {
                        if (node.IsFlagged(FLAG.CHECKED | FLAG.SELECTED) == false)
                        {
                            if (f)
                            {
                                node.SetFlag(FLAG.SELECTED);
                            }
                            f = false;
                            AddScore(node, 1);
                        }
                    }
                }
                while (PropagateFlag(FLAG.CHECKED | FLAG.SELECTED, FLAG.SELECTED, true, TreatIasS()) < m_Variables.Count);

                // Picks the highest-scoring unchecked node in three classes: DIVISIBLE,
                // INDIVISIBLE and unmarked. A DIVISIBLE node is preferred, then an unmarked one,
                // and an INDIVISIBLE node only when nothing else is left; on equal scores the
                // first found in m_ScoredVariables is kept.
                foreach (Variable node in m_ScoredVariables)
                {
                    if (node.IsFlagged(FLAG.CHECKED))
                    {
                        continue;
                    }
                    else if (node.IsFlagged(FLAG.INDIVISIBLE))
                    {
                        if (indivisible == null || NumIndivisible < node.Score)
                        {
                            NumIndivisible = node.Score;
                            indivisible = node;
                        }
                    }
                    else if (node.IsFlagged(FLAG.DIVISIBLE))
                    {
                        if (divisible == null || NumDivisible < node.Score)
                        {
                            NumDivisible = node.Score;
                            divisible = node;
                        }
                    }
                    else
                    {
                        if (comp == null || NumComp < node.Score)
                        {
                            NumComp = node.Score;
                            comp = node;
                        }
                    }
                }
                if (divisible == null)
                {
                    divisible = comp;
                }
                if (divisible == null)
                {
                    divisible = indivisible;
                }
                // The split: a clone named with a #T suffix becomes the TARGETED side and the
                // original becomes FREE, both marked DIVIDED and CHECKED, and the pair enters both
                // lists at once so their counts stay equal. RestoreContents relies on the suffix
                // and on the clone sitting at the end of m_Variables.
                nodeT = divisible.Clone(divisible.Name + "#T");
                nodeT.SetFlag(FLAG.TARGETED | FLAG.DIVIDED | FLAG.CHECKED);
                divisible.SetFlag(FLAG.FREE | FLAG.DIVIDED | FLAG.CHECKED);
                m_Variables.Add(nodeT);		// ここで added 扱いになるので、foreach中のAddしても大丈夫
                m_VariableTs.Add(new VariableT(nodeT, divisible));
                m_VariableFs.Add(new VariableF(divisible, nodeT));
                m_divided++;

                // Checking the split node may release further inputs, so trimming runs again
                // before the next round.
                TrimChecked();
            }
            #endregion

        }

        /// <summary>
        /// Pairs each T with a distinct F by augmenting-path search, as in bipartite matching.
        /// Labels on the T and F nodes point to their VariableT and VariableF wrappers; for each T
        /// a depth-first search tries Fs through GetNextF: an unpaired F ends the search and the
        /// path is flipped, while a paired F moves the search to the T holding it. A T left with no
        /// path returns ERROR_FT_ROUTE.
        /// </summary>
        private RESULT SimpleFtPairing()
        {
            Stack<VariableT> stack = new Stack<VariableT>();

            // 探索方式（深さ優先）
            foreach (VariableT varT in m_VariableTs)
            {
                varT.T.Label = varT;
                varT.NextF = 0;
            }
            foreach (VariableF varF in m_VariableFs)
            {
                varF.F.Label = varF;
            }

            foreach (VariableT var0 in m_VariableTs)
            {
                VariableT varT = var0;
                // A null sentinel marks the bottom of this T's search; popping it during the
                // search means no augmenting path exists.
                stack.Push(null);
                VariableF varF;
                while (true)
                {
                    varF = (VariableF)varT.GetNextF();
                    if (varF == null)
                    {
                        varT = stack.Pop();
                        if (varT == null)
                        {
                            return RESULT.ERROR_FT_ROUTE;
                        }
                        continue;
                    }
                    else if (varF.PairedT == null)
                    {
                        // ここに来てやっと作業用のノードが T 変数に置き換わる
                        Variable nodeF = varF.F;
                        // Flips the path back to its start. Example: T1 holds F1, T2 can use only
                        // F1, and T1 can also use F2. The search from T2 reaches F1, pushes T2 and
                        // moves to T1, which finds F2 free; here F2 pairs with T1, T1's old F1 is
                        // handed on, F1 pairs with T2, whose old PairedF is null, so the loop ends
                        // after popping the sentinel.
                        do
                        {
                            varF = (VariableF)nodeF.Label;
                            varF.PairedT = varT.T;
                            nodeF = varT.PairedF;
                            varT.PairedF = varF.F;
                            varT = stack.Pop();
                        } while (nodeF != null);
                        break;
                    }
                    else
                    {
                        // The F is taken: this T is remembered and the search continues from the T
                        // holding that F.
                        stack.Push(varT);
                        varT = varF.PairedVariableT();
                        continue;
                    }
                }
            }
            return RESULT.OK;
        }


        /// <summary> T-型変数に F-型の変数が独立に対応できるかチェックする　</summary>
        private RESULT CheckAtoG()
        {
            // With no T pairs there is nothing to match.
            if (m_VariableTs.Count <= 0)
            {
                return RESULT.OK;
            }

            // Scores and labels are rebuilt here: ListupConnectedAG counts reachable Fs into
            // Score, and Labels will hold the routes.
            ClearSelected();
            ClearChecked();
            ClearScore();
            ClearLabel();

            // 対象変数から関連する F-型変数をリストアップする
            ListupConnectedAG();

            // Large models take the simpler matching, which leaves the Labels pointing at the pair
            // wrappers just as the end of this method does.
            if (m_VariableTs.Count >= FtCheckLimit)
            {
                return SimpleFtPairing();
            }

            #region 右辺から数えて０になるノードがあれば、それを<T> に結びつける
            // Forced pairs are settled first; if one of them cannot be routed the check fails.
            if (CheckFixedPair() == false)
            {
                return RESULT.ERROR_FT_ROUTE;
            }
            #endregion

            Variable node1, node2, nodeT, nodeFree, nodeFirst;
            int n;

            // Route search for every T not settled by CheckFixedPair. A route is a ring of Labels:
            // the T's Label is its F, the F's Label is the node that led to it, and so on back to
            // the T. The walk skips fixed, checked and stacked nodes, can take over a route held
            // by another T, and writes the stacked path as a new ring when it reaches a free node
            // that is on no route.
            foreach (VariableT varT in m_VariableTs)
            {
                if (!varT.T.IsChecked())
                {
                    m_nodeStack.Clear();
                    m_nodeStack.Push(varT.T);
                    ClearRightSideCounter();
                    nodeT = varT.T;
                    while ((node2 = m_nodeStack.Peek()) != null)
                    {
                        while ((node1 = node2.GetNextRightSideVariable(TreatIasS())) != null)
                        {
                            if (node1.IsFixed() || node1.IsChecked() || node1.IsInStack())
                            {
                            }
                            else
                            {
                                if (node1.IsSelected())
                                {
                                    if (node1.IsFree())
                                    {
                                        nodeFirst = node1;
                                        while (node1.Label != nodeFirst)
                                        {
                                            node1.SetSelect(false);
                                            node2 = (Variable)node1.Label;
                                            node1.Label = null;
                                            node1 = node2;
                                        }
                                        node1 = nodeFirst;
                                        for (n = m_nodeStack.Count; node1.Label != nodeFirst; )
                                        {
                                            node1.SetSelect(true);
                                            node1.Label = m_nodeStack[--n];
                                            node1 = m_nodeStack[n];
                                        }
                                        node1.SetSelect(true);
                                        node1 = nodeFirst;
                                    }
                                }
                                else
                                {
                                    // The node lies on another T's ring: the stack is extended
                                    // along that ring up to its T, which becomes nodeT, the ring
                                    // nodes are marked SELECTED, and Revert is called with n2, the
                                    // stack size recorded just after node1 was pushed.
                                    if (node1.Label != null)
                                    {
                                        node1.SetSelect(true);
                                        m_nodeStack.Push(node1);
                                        int n2 = m_nodeStack.Count;
                                        do
                                        {
                                            m_nodeStack.Push(node1 = (Variable)node1.Label);
                                        }
                                        while (!node1.IsTargeted());
                                        nodeT = node1;
                                        do
                                        {
                                            node1 = (Variable)node1.Label;
                                            node1.SetSelect(true);
                                        }
                                        while (!node1.IsTargeted());
                                        m_nodeStack.Revert(n2);
                                        node2 = m_nodeStack.Peek();
                                        continue;
                                    }
                                    // A free node on no route: any earlier ring of nodeT is
                                    // released, clearing its labels and SELECTED marks, then
                                    // popping the stack down to the nearest T writes the new ring,
                                    // and that T's Label is set to the free node.
                                    if (node1.IsFree())
                                    {
                                        nodeFree = node1;
                                        if (nodeT.Label != null)
                                        {
                                            node1 = (Variable)nodeT.Label;
                                            do
                                            {
                                                node2 = (Variable)node1.Label;
                                                node1.Label = null;
                                                node1.SetSelect(false);
                                                node1 = node2;
                                            }
                                            while (node1 != nodeT);
                                        }
                                        node1 = nodeFree;
                                        do
                                        {
                                            node2 = m_nodeStack.Pop();
                                            node1.Label = node2;
                                            node1 = node2;
                                            node2.SetSelect(false);
                                        }
                                        while (!node2.IsTargeted());
                                        node1 = (Variable)node2.Label;
                                        node2.Label = nodeFree;
                                        nodeFree = node1;
                                        node1 = m_nodeStack.Pop();
                                        if (node1 == null)
                                        {
                                            break;
                                        }
                                        nodeT = m_nodeStack.PeekG();
                                        node1.SetSelect(false);
                                        node1.Label = null;
                                        ClearRightSideCounter();
                                    }
                                }
                                m_nodeStack.Push(node1);
                                node2 = node1;
                            }
                        }
                        // On backing out of a T that is SELECTED, the SELECTED mark is removed
                        // from every node of its ring.
                        node2 = m_nodeStack.Pop();
                        if (node2 != null && node2.IsTargeted())
                        {
                            nodeT = node2;
                            if (nodeT.IsSelected())
                            {
                                do
                                {
                                    node1 = (Variable)node2.Label;
                                    node1.SetSelect(false);
                                    node2 = node1;
                                }
                                while (node1 != nodeT);
                            }
                            nodeT = m_nodeStack.PeekG();
                        }
                    }
                }
            }
            // Every T must end with a Label (its F), and neither side may already be paired; any
            // violation is ERROR_FT_ROUTE. NextVariableToT records the first step from the F back
            // toward its T, then the Labels are replaced by the pair wrappers, which
            // InitiateSolver reads back when it meets a free node.
            foreach (VariableT varT in m_VariableTs)
            {
                nodeT = varT.T;
                node1 = (Variable)nodeT.Label;
                if (node1 == null)
                {
                    return RESULT.ERROR_FT_ROUTE;
                }
                if (varT.PairedF != null)
                {
                    return RESULT.ERROR_FT_ROUTE;
                }
                varT.PairedF = node1;
                VariableF varF1 = GetVariableF(node1);
                if (varF1.PairedT != null)
                {
                    return RESULT.ERROR_FT_ROUTE;
                }
                varF1.NextVariableToT = (Variable)node1.Label;
                varF1.PairedT = nodeT;
                node1.Label = varF1;
                nodeT.Label = varT;
            }
            return RESULT.OK;
        }

        /// <summary> m_SolverType に応じて</summary>
        private bool TreatIasS()
        {
            // Passed as fTreatIasS by CutLoop and by the pairing and ordering passes: false in
            // steady-state mode and under BW_EULER, true otherwise.
            if (m_fSteadyState)
            {
                return false;
            }
            if (m_fIntegrator == INTEGRATOR.BW_EULER)
            {
                return false;
            }
            return true;
        }

        /// <summary> T-型変数に F-変数(F-WVariable型も含む) が から到達できるかを調べ F-変数、ReverseComputedComponent を登録する</summary>
        private void ListupConnectedAG()
        {
            // For each T, a depth-first walk through non-fixed, non-free inputs collects the free
            // nodes reached into ConnectedFs. The first time a T reaches a given F, that F and
            // every node on the stack, the T included, gain one point, so a T gains a point per
            // distinct F and an F's Score counts the Ts reaching it. Example: T1 reaching F1 and
            // F2 gains 2; if T2 also reaches F1, F1 ends at 2.
            if (m_VariableTs.Count <= 0)
            {
                return;
            }
            m_nodeStack.Clear();
            ClearScore();
            foreach (VariableT varT in m_VariableTs)
            {
                ClearRightSideCounter();
                Variable var0 = varT.T;
                Variable var;
                m_nodeStack.Push(var0);
                while ((var0 = m_nodeStack.Peek()) != null)
                {
                    while ((var = var0.GetNextRightSideVariable(TreatIasS())) != null)
                    {
                        if (var.IsFixed() == false)
                        {
                            if (var.IsFree())
                            {
                                VariableF varF = GetVariableF(var);
                                if (!varT.ConnectedFs.Contains(varF))
                                {
                                    var.Score += 1;
                                    foreach (Variable var1 in m_nodeStack)
                                    {
                                        var1.Score += 1;
                                    }
                                    varT.ConnectedFs.Add(varF);
                                }
                            }
                            else
                            {
                                m_nodeStack.Push(var);
                                var0 = var;
                            }
                        }
                    }
                    m_nodeStack.Pop();
                }
            }
        }

        /// <summary> 右辺から数えて０になるノードがあれば、それを<T> に結びつける<br />
        /// また結びつけられた<T>を計算してから結びつけられる<F> に対になる<T>は</summary>
        private bool CheckFixedPair()
        {
            // Repeatedly settles forced pairs. A T with Score 1 has one F left, so a route to the
            // first unchecked free node is found, recorded as a Label ring, its nodes are checked
            // and scored down, and other open Ts connected to that F lose a point. Then an F with
            // Score 1 is reached by one open T, which is routed to it the same way. A route that
            // cannot be found returns false.
            while (true)
            {
                int n = 0;
                Variable var;
                foreach (VariableT varT in m_VariableTs)
                {
                    if (!varT.T.IsChecked() && varT.T.Score == 1)
                    {
                        ClearRightSideCounter();
                        m_nodeStack.Clear();
                        m_nodeStack.Push(varT.T);
                        Variable var1 = null;
                        bool found = false;
                        while (!found && (var = m_nodeStack.Peek()) != null)
                        {
                            while ((var1 = var.GetNextRightSideVariable(TreatIasS())) != null)
                            {
                                if (var1.IsFixed() || var1.IsChecked())
                                {
                                    continue;
                                }
                                var1.SetCheck(true);
                                if (var1.IsFree())
                                {
                                    found = true;
                                    break;
                                }
                                m_nodeStack.Push(var1);
                                var = var1;
                            }
                            if (!found)
                            {
                                m_nodeStack.Pop();
                            }
                        }
                        if (!found)
                        {
                            return false;
                        }
                        VariableF varF = GetVariableF(var1);
                        varT.T.Label = var1;
                        varT.T.SetCheck(true);
                        varT.T.Score -= 1;
                        // Popping back down the stack closes the ring: each node's Label points to
                        // the node below it on the stack, and the T's Label already points to the
                        // F.
                        while ((var = m_nodeStack.Pop()) != null)
                        {
                            var1.Label = var;
                            var1.SetCheck(true);
                            var1.Score -= 1;
                            var1 = var;
                        }
                        foreach (VariableT varT2 in m_VariableTs)
                        {
                            if (!varT2.T.IsChecked())
                            {
                                if (varT2.ConnectedFs.Contains(varF))
                                {
                                    varT2.T.Score -= 1;
                                }
                            }
                        }
                    }
                }
                foreach (VariableF varF2 in m_VariableFs)
                {
                    if (!varF2.F.IsChecked() && varF2.F.Score == 1)
                    {
                        foreach (VariableT varT3 in m_VariableTs)
                        {
                            if (!varT3.T.IsChecked() && varT3.ConnectedFs.Contains(varF2))
                            {
                                ClearRightSideCounter();
                                m_nodeStack.Clear();
                                m_nodeStack.Push(varT3.T);
                                Variable var1 = null;
                                bool found = false;
                                while (!found && (var = m_nodeStack.Peek()) != null)
                                {
                                    while ((var1 = var.GetNextRightSideVariable(TreatIasS())) != null)
                                    {
                                        if (var1.IsFixed() || var1.IsChecked())
                                        {
                                            continue;
                                        }
                                        if (var1 == varF2.F)
                                        {
                                            found = true;
                                            break;
                                        }
                                        m_nodeStack.Push(var1);
                                        var = var1;
                                    }
                                    if (!found)
                                    {
                                        m_nodeStack.Pop();
                                    }
                                }
                                if (!found)
                                {
                                    return false;
                                }
                                n++;
                                varT3.T.Label = var1;
                                varT3.T.SetCheck(true);
                                varT3.T.Score -= 1;
                                while ((var = m_nodeStack.Pop()) != null)
                                {
                                    var1.Label = var;
                                    var1.SetCheck(true);
                                    var1.Score -= 1;
                                    var1 = var;
                                }
                                foreach (VariableF varF3 in varT3.ConnectedFs)
                                {
                                    if (!varF3.F.IsChecked())
                                    {
                                        varF3.F.Score -= 1;
                                    }
                                }
                            }
                        }
                    }
                }
                // Another round runs only when the F-side pass made a pair; pairs made on the T
                // side alone do not start one.
                if (n <= 0)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary> １変数に対応する VariableF を</summary>
        private VariableF GetVariableF(Variable node_a)
        {
            // Linear search of m_VariableFs by node reference; null when the node has no F entry.
            foreach (VariableF varF in m_VariableFs)
            {
                if (varF.F == node_a)
                {
                    return varF;
                }
            }
            return null;
        }

        /// <summary> １変数に対応する VariableG を</summary>
        private VariableT GetVariableG(Variable node_g)
        {
            // Linear search of m_VariableTs by node reference; null when the node has no T entry.
            foreach (VariableT varT in m_VariableTs)
            {
                if (varT.T == node_g)
                {
                    return varT;
                }
            }
            return null;
        }

        /// <summary> 対称変数の検索</summary>
        private void BlockTriangularization()
        {
            Stack<VariableT> stackT = new Stack<VariableT>();
            if (m_VariableTs.Count <= 0)
            {
                return;
            }
            int IDCounter = 0;

            // Assigns block IDs: from each T without one, a depth-first search follows
            // F-to-paired-T edges; whenever it comes back to the start T's own F, every T on the
            // stack gets the start's ID, as they lie on a cycle with it and must be solved
            // together.
            foreach (VariableT varT0 in m_VariableTs)
            {
                if (varT0.ID == 0)
                {
                    // IDs start at 1, so 0 means not yet assigned. The F cursors of all Ts are
                    // reset before each search.
                    int idCur = (varT0.ID = ++IDCounter);
                    foreach (VariableT varT in m_VariableTs)
                    {
                        varT.NextF = 0;
                    }
                    stackT.Push(null);
                    stackT.Push(varT0);

                    VariableT varT1;
                    VariableF varF;
                    while ((varT1 = stackT.Pop()) != null)
                    {
                        while ((varF = varT1.GetNextF()) != null)
                        {
                            if (varF.F == varT0.PairedF)
                            {
                                foreach (VariableT varT2 in stackT)
                                {
                                    if (varT2 != null)
                                    {
                                        varT2.ID = idCur;
                                    }
                                }
                            }
                            stackT.Push(varT1);
                            varT1 = varF.PairedVariableT();
                        }
                    }
                }
            }

            #region Order を計算
            // 処理順序が同じものを同じ order 値にして order を計算する
            foreach (VariableT varT in m_VariableTs)
            {
                // Counts dependencies between blocks: for each T, every connected F whose paired T
                // has another ID adds 1 to the Order of all Ts with that other ID.
                varT.Order = 0;
            }
            int n;
            foreach (VariableT varT in m_VariableTs)
            {
                n = varT.ID;
                varT.NextF = 0;
                VariableF varF;
                while ((varF = varT.GetNextF()) != null)
                {
                    int id = varF.PairedVariableT().ID;
                    if (id != n)
                    {
                        foreach (VariableT varT2 in m_VariableTs)
                        {
                            if (varT2.ID == id)
                            {
                                varT2.Order += 1;
                            }
                        }
                    }
                }
            }
            #endregion
            #region algSequence の計算
            // After the Ts are sorted, the F list is rearranged so position i holds the F paired
            // with the T at position i.
            m_VariableTs.Sort();

            for (int iMax = 0; iMax < m_VariableTs.Count; iMax++)
            {
                VariableF varF_1 = m_VariableFs[iMax];
                if (varF_1.PairedVariableT() != m_VariableTs[iMax])
                {
                    for (int i = iMax + 1; i < m_VariableFs.Count; i++)
                    {
                        if (m_VariableFs[i].PairedVariableT() == m_VariableTs[iMax])
                        {
                            VariableF vf = m_VariableFs[i];
                            m_VariableFs[i] = varF_1;
                            m_VariableFs[iMax] = vf;
                            break;
                        }
                    }
                }
            }
            // Renumbers Order as consecutive ranks: adjacent Ts with the same ID share a rank and
            // each new ID starts the next one.
            int order = m_VariableTs[0].Order = 1;
            IDCounter = m_VariableTs[0].ID;
            for (int j = 1; j < (int)m_VariableTs.Count; j++)
            {
                if (m_VariableTs[j].ID == IDCounter)
                {
                    m_VariableTs[j].Order = order;
                }
                else
                {
                    IDCounter = m_VariableTs[j].ID;
                    m_VariableTs[j].Order = ++order;
                }
            }

            for (int j = 0; j < (int)m_VariableTs.Count; j++)
            {
                m_VariableTs[j].ID = 0;
            }

            // ID is then reused as the block size: each run of equal Order gets its length.
            // Example: Orders 1,1,2,3,3,3 give IDs 2,2,1,3,3,3.
            for (int i = 0; i < (int)m_VariableTs.Count; i++)
            {
                m_VariableTs[i].Index = i;
                m_VariableFs[i].Index = i;	// なぜならブロックを並び替えなかったので
                if (m_VariableTs[i].ID != 0)
                {
                    continue;
                }
                n = m_VariableTs[i].Order;
                int iSize = 0;
                for (int j = i; j < (int)m_VariableTs.Count; j++)
                {
                    if (n != m_VariableTs[j].Order)
                    {
                        break;
                    }
                    iSize++;
                }
                for (int j = i; j < (int)m_VariableTs.Count; j++)
                {
                    if (n != m_VariableTs[j].Order)
                    {
                        break;
                    }
                    m_VariableTs[j].ID = iSize;
                }
            }
            #endregion
        }

        /// <summary>
        /// Appends to m_AlgSequence, in dependency order, every alive unchecked node with the given
        /// score that is neither T nor F and whose right sides are all CHECKED; each appended node
        /// is checked, and sweeps repeat until one adds nothing. Score 0 scans all variables, any
        /// other score only m_ScoredVariables.
        /// </summary>
        private void SetSequnece(int Score)
        {
            bool fLoop = false;
            List<Variable> scored = (Score == 0) ? m_Variables : m_ScoredVariables;

            do
            {
                fLoop = false;
                foreach (Variable var in scored)
                {
                    if (!var.IsFlagged(FLAG.ALIVE))
                    {
                        continue;
                    }
                    if (var.IsFlagged(FLAG.CHECKED))
                    {
                        continue;
                    }
                    if (var.Score != Score || var.IsTargeted() || var.IsFree())
                    {
                        continue;
                    }
                    bool f = true;
                    List<Variable> vvs = var.GetRightSideVariables(TreatIasS());
                    // A null right-side list skips the node in this sweep.
                    if (vvs == null) continue;
                    foreach (Variable vv in vvs)
                    {
                        if (vv.IsFlagged(FLAG.CHECKED) == false)
                        {
                            f = false;
                            break;
                        }
                    }
                    if (f == false)
                    {
                        continue;
                    }
                    var.SetFlag(FLAG.CHECKED);
                    m_AlgSequence.Add(var);
                    fLoop = true;
                }
            }
            while (fLoop);
        }

        private void AlgebraicSequence()
        {
            int num = 0;
            m_AlgSequence.Clear();
            ClearScore();
            ClearChecked();
            m_nodeStack.Clear();

            // Seeds the order: alive integrated or VOLATILE nodes get COMPUTED_EVERY_TIME; T and
            // SET nodes are checked without entering the sequence yet; outside BW_EULER integrated
            // nodes go first, since their values come from the integrator and other nodes may read
            // them.
            foreach (Variable node in m_Variables)
            {
                if (!node.IsFlagged(FLAG.ALIVE))
                {
                    continue;
                }
                if (node.IsIntegrated() || node.IsFlagged(FLAG.VOLATILE))
                {
                    node.SetFlag(FLAG.COMPUTED_EVERY_TIME);
                }
                if (node.IsTargeted() || node.IsFlagged(FLAG.SET))
                {
                    node.SetFlag(FLAG.CHECKED);
                    continue;
                }
                if (node.IsIntegrated() == false)
                {
                    continue;
                }
                if (m_fIntegrator == INTEGRATOR.BW_EULER)
                {
                    continue;
                }
                node.SetFlag(FLAG.CHECKED);
                node.SetFlag(FLAG.COMPUTED_EVERY_TIME);
                m_AlgSequence.Add(node);
            }
            // Adds every node computable from what is already checked, before any block.
            SetSequnece(0);
            // Then each group of Ts sharing an Order forms one block, laid out as its Fs, then the
            // nodes computed inside the block, then its Ts. InitiateSolver depends on this layout
            // to find where each block starts and ends.
            while (num < m_VariableTs.Count)
            {
                int Score = m_VariableTs[num].Order;
                ClearRightSideCounter();

                int num2 = num;
                // For each T of the group, its F is appended and given the group score, and a walk
                // from the T gives the same score to every input not yet checked or scored,
                // marking the nodes that belong inside the block.
                while (num2 < m_VariableTs.Count && m_VariableTs[num2].Order == Score)
                {
                    m_VariableTs[num2].T.SetFlag(FLAG.CHECKED);
                    m_VariableTs[num2].PairedF.SetFlag(FLAG.CHECKED);
                    m_AlgSequence.Add(m_VariableTs[num2].PairedF);
                    SetScore(m_VariableTs[num2].PairedF, Score);
                    Variable node = m_VariableTs[num2].T;
                    m_nodeStack.Push(node);
                    do
                    {
                        Variable var;
                        while ((var = node.GetNextRightSideVariable(TreatIasS())) != null && (var.Score == Score || var.IsFlagged(FLAG.CHECKED)))
                        {
                        }
                        if (var == null)
                        {
                            m_nodeStack.Pop();
                        }
                        else
                        {
                            SetScore(var, Score);
                            m_nodeStack.Push(var);
                            node = var;
                        }
                    }
                    while ((node = m_nodeStack.Peek()) != null);
                    num2++;
                }
                // Block-internal nodes are placed once their inputs are ready, then the group's
                // Ts, then whatever became computable after the block.
                SetSequnece(Score);
                int i;
                for (i = num; i < m_VariableTs.Count && m_VariableTs[i].Order == Score; i++)
                {
                    SetScore(m_VariableTs[i].T, Score);
                    m_AlgSequence.Add(m_VariableTs[i].T);
                }
                SetSequnece(0);
                num = i;
            }
        }

        /// <summary>
        /// Marks SELECTED every scored node sharing the given node's positive score and returns how
        /// many there were; 0 when the node has no score.
        /// </summary>
        private int SelectVariablesA2G(Variable node)
        {
            int num = 0;
            if (node.Score > 0)
            {
                int s = node.Score;
                foreach (Variable node2 in m_ScoredVariables)
                {
                    if (node2.Score == s)
                    {
                        num++;
                        node2.SetFlag(FLAG.SELECTED);
                    }
                }
            }
            return num;
        }

        /// <summary> アルゴリズム的ループ列挙でつながっていることが（アルゴリズム計算でも）はっきりしている変数らをチェックする </summary>
        private void CheckVariable(Variable node, FLAG flagSet)
        {
            // Sets flagSet and CHECKED on the node and on every scored node with the same positive
            // score, so a whole score group gets the same timing flags.
            node.SetFlag(flagSet | FLAG.CHECKED);
            if (node.Score > 0)
            {
                int s = node.Score;
                foreach (Variable node2 in m_ScoredVariables)
                {
                    if (node2.Score == s)
                    {
                        node2.SetFlag(flagSet | FLAG.CHECKED);
                    }
                }
            }
        }

        /// <summary> 自由変数はブロックで解かれるので、ブロックの T-型変数を右辺の代わりにたどる </summary>
        private Variable NextBlockT(Variable node)
        {
            // For a free node, hands out the not-yet-DONE Ts of its score group one at a time,
            // marking each DONE. DeterminateTimeOrder calls it once a node's own inputs run out,
            // so the walk goes on from an F through the Ts of its block to what they depend on.
            if (!node.IsFree()) return null;
            foreach (VariableT varT in m_VariableTs)
            {
                if (varT.T.Score == node.Score && !varT.T.IsFlagged(FLAG.DONE))
                {
                    varT.T.SetFlag(FLAG.DONE);
                    return varT.T;
                }
            }
            return null;
        }

        /// <summary>
        /// Spreads a timing flag from nodes that need it: starting at nodes passing the
        /// flagUser|SELECTED test, a walk over inputs and block Ts marks the whole stacked path,
        /// with score groups, whenever it reaches a node passing the flagSet|CHECKED test. Rounds
        /// repeat while a start node had score-group members, which become SELECTED starts later;
        /// DONE keeps a node from being walked twice.
        /// </summary>
        private void DeterminateTimeOrder(FLAG flagUser, FLAG flagSet)
        {
            ClearFlag(FLAG.CHECKED | FLAG.SELECTED | FLAG.DONE);
            bool f;
            do
            {
                f = false;
                ClearRightSideCounter();
                foreach (Variable node in m_Variables)
                {
                    if (!node.IsFlagged(FLAG.ALIVE))
                    {
                        continue;
                    }
                    if (node.IsFlagged(FLAG.CHECKED | FLAG.DONE))
                    {
                        continue;
                    }
                    if (!node.IsFlagged(flagUser | FLAG.SELECTED))
                    {
                        continue;
                    }
                    if (SelectVariablesA2G(node) > 0)
                    {
                        f = true;
                    }
                    m_nodeStack.Clear();
                    m_nodeStack.Push(node);
                    Variable node2;
                    while ((node2 = m_nodeStack.Peek()) != null)
                    {
                        node2.SetFlag(FLAG.DONE);
                        Variable var;
                        while ((var = node2.GetNextRightSideVariable(TreatIasS()) ?? NextBlockT(node2)) != null)
                        {
                            if (var.IsFlagged(flagSet | FLAG.CHECKED))
                            {
                                node2.SetFlag(flagSet | FLAG.CHECKED | FLAG.DONE);
                                CheckVariable(node2, flagSet);
                                foreach (Variable var2 in m_nodeStack)
                                {
                                    var2.SetFlag(flagSet | FLAG.CHECKED | FLAG.DONE);
                                    CheckVariable(var2, flagSet);
                                }
                            }
                            m_nodeStack.Push(var);
                            node2 = var;
                        }
                        m_nodeStack.Pop();
                    }
                }
            }
            while (f);
        }

        private void TimaticSequence()
        {
            ClearFlag(FLAG.CHECKED);
            // Integrated and VOLATILE alive nodes, with their score groups, are computed every
            // step.
            foreach (Variable node in m_Variables)
            {
                if (!node.IsFlagged(FLAG.ALIVE))
                {
                    continue;
                }
                if (!node.IsIntegrated() && !node.IsFlagged(FLAG.VOLATILE))
                {
                    continue;
                }
                CheckVariable(node, FLAG.COMPUTED_EVERY_TIME);
            }
            // Three passes, from the most frequent timing to the least: every step (CONDITIONED,
            // PRINT_EVERY_TIME and DERIVATIVE nodes), print times, and the final stage.
            DeterminateTimeOrder(FLAG.CONDITIONED | FLAG.PRINT_EVERY_TIME | FLAG.DERIVATIVE, FLAG.COMPUTED_EVERY_TIME);
            DeterminateTimeOrder(FLAG.PRINT_PRINT_TIME, FLAG.COMPUTED_PRINT_TIME);
            DeterminateTimeOrder(FLAG.PRINT_FINAL_STAGE, FLAG.COMPUTED_FINAL_STAGE);
            // Each T takes its paired F's COMPUTED_SOMETIME bits and score, so the T side of a
            // block is timed like its F side.
            foreach (VariableT node in m_VariableTs)
            {
                if (node.T.IsTargeted())
                {
                    node.T.ClearFlag(FLAG.COMPUTED_SOMETIME);
                    node.T.SetFlag(node.PairedF.m_Flag & FLAG.COMPUTED_SOMETIME);
                    node.T.Score = node.PairedF.Score;
                }
            }
            // For each run of adjacent Ts with equal score, their timing bits are OR-ed together
            // and set on every sequence node with that score, so a block is computed at every
            // stage any member needs. The inner loop advances i itself to skip the merged Ts.
            for (int i = 0; i < (int)m_VariableTs.Count; i++)
            {
                VariableT varT = m_VariableTs[i];
                int s = varT.T.Score;
                FLAG fLAG = varT.T.m_Flag & FLAG.COMPUTED_SOMETIME;

                int j;
                for (j = i + 1; j < (int)(m_VariableTs.Count); j++)
                {
                    if (m_VariableTs[j].T.Score != s)
                    {
                        break;
                    }
                    fLAG |= m_VariableTs[++i].T.m_Flag & FLAG.COMPUTED_SOMETIME;
                }
                foreach (Variable node in m_AlgSequence)
                {
                    if (node.Score == s)
                    {
                        node.SetFlag(fLAG);
                    }
                }
            }
            // An alive node with no COMPUTED_SOMETIME bit is needed by no timing pass and is
            // computed only at the initial stage.
            foreach (Variable node in m_Variables)
            {
                if (node.IsFlagged(FLAG.ALIVE) && !node.IsFlagged(FLAG.COMPUTED_SOMETIME))
                {
                    node.SetFlag(FLAG.COMPUTED_INITIAL_STAGE | FLAG.CHECKED);
                }
            }
        }

        #endregion

		#region セーブ＆リストアメソッド

		/// <summary>
		/// Unlike OnBeforeComputation, the save and restore hooks pass their own gr argument
		/// through.
		/// </summary>
		public virtual bool OnBeforeSave(Processor gr, TextWriter sw)
		{
			if (m_BeforeSave == null)
			{
				return true;
			}
			return m_BeforeSave(gr, sw);
		}

		public virtual void OnAfterSave(Processor gr, TextWriter sw)
		{
			if (m_AfterSave != null)
			{
				m_AfterSave(gr, sw);
			}
		}
		public virtual bool OnBeforeRestore(Processor gr, TextReader sr)
		{
			if (m_BeforeRestore == null)
			{
				return true;
			}
			return m_BeforeRestore(gr, sr);
		}
        public virtual void OnAfterRestore(Processor gr, TextReader sr)
        {
            if (m_AfterRestore != null)
            {
                m_AfterRestore(gr, sr);
            }
        }
 
        public virtual void Save(object obj, TextWriter sw)
		{
            // Record counting restarts for this stream. ResetIndex runs before the hook so the
            // Sequence record can store each node's Index.
            DIO.RecordCounter = 0;
			LogString("\n");
            ResetIndex();
            if (!OnBeforeSave(this, sw)) 
            {
                return;
            }
			LogWriteLine("Processor.SaveContents() 開始");

            // Record order is the file layout Restore reads back in the same order: Name, Version,
            // Bools, Ints, Doubles, Counts, then one V record plus the node's own data per
            // variable, the F and T pairs, and Sequence. Array positions inside Bools, Ints and
            // Doubles must match between the two methods.
            sw.WriteLine("// Begin: Solralix Save() at " + System.DateTime.Now.ToString());
            DIO.WriteArrayRecord<string>(sw, "Name", new String[] { Name }, null);
            DIO.WriteArrayRecord<int>(sw, "Version", _Solralix.Version, null);
            DIO.WriteArrayRecord<object>(sw, "Bools", new Object[] { m_fSteadyState, m_fUseMklSolver }, null);
            // Ints order: solver, integrator, sparse ratio, divided count, F/T check limit;
            // Restore reads them back by these positions.
            DIO.WriteArrayRecord<object>(sw, "Ints", new Object[] { (int)m_fSolver, (int)m_fIntegrator, m_sparseRatio, m_divided, m_FtCheckLimit }, null);
            DIO.WriteArrayRecord<object>(sw, "Doubles", new Object[] { m_time, m_step, m_ratio, m_timeLimit }, null);
            // The four counts tell Restore how many variables, F pairs, T pairs and sequence
            // entries follow.
            DIO.WriteArrayRecord<object>(sw, "Counts", new Object[] { m_Variables.Count, m_VariableFs.Count, m_VariableTs.Count, m_AlgSequence.Count }, null);

            int ii = 0;
            // Each variable is written as an object record made by DIO.ObjectToString followed by
            // whatever Variable.Save writes, so Restore can rebuild the object before letting it
            // read its own data.
            for (ii = 0; ii < m_Variables.Count; ii++)
            {
                DIO.WriteArrayRecord<object>(sw, "V" + ii, new Object[] { m_Variables[ii] }, new DIO.ConvertToString(DIO.ObjectToString));
                m_Variables[ii].Save(this, sw);
            }
            for (ii = 0; ii < m_VariableFs.Count; ii++)
            {    // 結局これは独立にセーブしない。unserializeされる側/元のリストを持っている
                m_VariableFs[ii].Save(this, sw);
            }
            for (ii = 0; ii < m_VariableTs.Count; ii++)
            {    // 結局これは独立にセーブしない。unserializeされる側/元のリストを持っている
                m_VariableTs[ii].Save(this, sw);
            }
            // The sequence is stored as Index values into m_Variables, which Restore maps back
            // through its rebuilt list.
            List<int> v = new List<int>();
            for (ii = 0; ii < m_AlgSequence.Count; ii++)
            {
                v.Add(m_AlgSequence[ii].Index);
            }
            DIO.WriteListRecord<int>(sw, "Sequence", v, null);

			sw.WriteLine("// End: Save() at " + System.DateTime.Now.ToString());
            OnAfterSave(this, sw);
		}

        /// <summary>モデルの内容をファイルに保存し<br />ファイルを読み込む時に必要な情報もファイルに記述する</summary>
        /// <param name="sw">ファイルストリーム</param>
        public virtual void SaveContents(object obj, TextWriter sw)
        {
            // Writes only each variable's contents, not the structure; RestoreContents reads them
            // back into an already rebuilt m_Variables in the same order.
            LogString("\n");
            if (!OnBeforeSave(this, sw))
            {
                return;
            }
            LogWriteLine("Processor.SaveContents() 開始");
            sw.WriteLine("// Begin: Solralix SaveContents() at " + System.DateTime.Now.ToString());

            ResetIndex();
            for (int i = 0; i < m_Variables.Count; i++)
            {
                m_Variables[i].SaveContents(this, sw);
            }

            sw.WriteLine("// End: SaveContents() at " + System.DateTime.Now.ToString());
            OnAfterSave(this, sw);
            LogWriteLine("Processor.Save() 終了");
        }
		/// <summary>
		/// DIO.ParseObject's result is cast to Variable; a null result makes Restore raise
		/// ERROR_ILLEGAL_RESTORE.
		/// </summary>
		private Variable ParseVariable (string st)
		{
			return (Variable)DIO.ParseObject(st);
		}
		public virtual void Restore(object obj, TextReader sr)
		{
			Variable node = null;

            DIO.RecordCounter = 0;
			LogString("\n");
			LogWriteLine("Processor.Restore() 開始");
            // A false result leaves the current model as it was, because the lists are cleared
            // only after this check.
            if (!OnBeforeRestore(this, sr))
            {
                return;
            }
			m_Variables.Clear();
            m_VariableFs.Clear();
            m_VariableTs.Clear();
            m_AlgSequence.Clear();
            
            // Records are read in the order Save wrote them; the [0] indexing and the fixed array
            // positions assume each record holds what Save put there.
            Name = DIO.ReadVectorRecord<String>(sr, "Name", null, DIO.ParseString)[0];
            m_FileVersions = DIO.ReadVectorRecord<int>(sr, "Version", null, DIO.ParseInt);
            bool[] parseB = DIO.ReadVectorRecord<bool>(sr, "Bools", null, DIO.ParseBool);
            m_fSteadyState = parseB[0];
            m_fUseMklSolver = parseB[1];
            int[] parseI = DIO.ReadVectorRecord<int>(sr, "Ints", null, DIO.ParseInt);
            m_fSolver = (EQUATION_SOLVER)parseI[0];
            m_fIntegrator = (INTEGRATOR)parseI[1];
            m_sparseRatio = parseI[2];
            m_divided = parseI[3];
            m_FtCheckLimit = parseI[4];
            double[] parseD = DIO.ReadVectorRecord<double>(sr, "Doubles", null, DIO.ParseDouble);
            m_time = parseD[0];
            m_step = parseD[1];
            m_ratio = parseD[2];
            m_timeLimit = parseD[3];
            parseI = DIO.ReadVectorRecord<int>(sr, "Counts", null, DIO.ParseInt);
            int count = parseI[0];
            for (int ii = 0; ii < count; ii++)
            {
                node = DIO.ReadVectorRecord<Variable>(sr, "V" + ii, null, ParseVariable)[0];
                // Restore has no catch of its own, so whatever GException.Throw raises reaches the
                // caller with the lists partly filled.
                if (node == null)
                {
                    GException.Throw(RESULT.ERROR_ILLEGAL_RESTORE, "[" + DIO.LastRecord + "]から Object を作成できません。");
                }
                node.Restore(this, sr);
                // Index is set to the list position, matching the Index values Save stored in the
                // Sequence record.
                node.Index = ii;
                m_Variables.Add(node);
            }
            count = parseI[1];
            for (int ii = 0; ii < count; ii++)
            {    // 結局これは独立にセーブしない。Restoreされる側/元のリストを持っている
                VariableF varF = new VariableF();
                varF.Restore(this, sr);
                m_VariableFs.Add(varF);
            }
            count = parseI[2];
            for (int ii = 0; ii < count; ii++)
            {    // 結局これは独立にセーブしない。Restoreされる側/元のリストを持っている
                VariableT varT = new VariableT();
                varT.Restore(this, sr);
                m_VariableTs.Add(varT);
            }
            List<int> v = DIO.ReadListRecord<int>(sr, "Sequence", null, DIO.ParseInt);
            for (int ii = 0; ii < v.Count; ii++)
            {
                // Each stored Index is looked up in the rebuilt list, so variables must come back
                // in the order they were saved.
                m_AlgSequence.Add(m_Variables[v[ii]]);
            }
            OnAfterRestore(this, sr);
            LogWriteLine("Processor.Restore() 終了");
		}

        public virtual void RestoreContents(object obj, TextReader sr)
        {
            LogString("\n");
            LogWriteLine("Processor.RestoreContents() 開始");

            if (!OnBeforeRestore(this, sr))
            {
                return;
            }
            // Assumes m_Variables already matches the saved order, as an earlier Restore leaves
            // it.
            for (int ii = 0; ii < m_Variables.Count; ii++)
            {
                m_Variables[ii].RestoreContents(this, sr);
            }
            // Divide で生成された変数はシリアライズしないので、
            // その変数は ComputeValueAt がヌルなはずです。強引に設定する
            int counter = m_Variables.Count;
            // The last m_divided entries are taken to be CutLoop's clones; cutting the
            // two-character #T suffix finds the original by name, whose ComputeValueAt is copied.
            // Example: a clone named flow#T looks up flow.
            for (int i = 0; i < m_divided; i++)
            {
                Variable var = m_Variables[counter - i - 1];
                Variable varDivided = this.Variable(var.Name.Substring(0, var.Name.Length - 2));
                if (varDivided != null)
                {
                    var.ComputeValueAt = varDivided.ComputeValueAt;
                }
            }
            OnAfterRestore(this, sr);
            LogWriteLine("Processor.RestoreContents() 終了");
        }
        #endregion

        #region Solver and Integration Related

        /// <summary> 外部ソルバを使うか内部ソルバを使うかを決める </summary>
        public bool UseMklSolver
        {
            get { return m_fUseMklSolver; }
            set { m_fUseMklSolver = value; }
        }

        /// <summary> 連立1次方程式を解くのにスパースを使う判断基準を ps 、scheduler プロシス数にするとき、<br />（ｐｓ^２ - ps）/ 2 / scheduler > n * SparseCriteria / 100 のときスパースを使う。</summary>
        public int SparseCriteria
        {
            get { return m_sparseRatio; }
            set { m_sparseRatio = value; }
        }

        /// <summary>
        /// Opaque object kept for the block solvers; Processor itself only stores it.
        /// </summary>
        internal object SolverTag
        {
            get { return m_SolverTag; }
            set { m_SolverTag = value; }
        }

        private object m_SolverTag = null;

        /// <summary> 積分の終了時間を超えそうになったら、end で置き換える </summary>
        private double TimeAdjust(double endTime, double time)
        {
            if (time <= endTime)
            {
                return time;
            }
            // The overshoot is measured relative to endTime, so an endTime of zero divides by
            // zero. Any later time then gives positive infinity and returns NaN.
            if (((time - endTime) / endTime) > 1e-10)
            {
                return double.NaN;
            }
            return endTime;
        }

        public double Eps
        {
            get { return m_Eps; }
            set { m_Eps = value; }
        }

        /// <summary>
        /// These overloads start at the current m_time; the three-argument form sets it.
        /// </summary>
        public RESULT Run()
        {
            return Run(m_time, m_timeLimit, m_step);
        }

        public RESULT Run(double endTime)
        {
            return Run(m_time, endTime, m_step);
        }
        public RESULT Run(double endTime, double step)
        {
            return Run(m_time, endTime, step);
        }
        /// <summary>
        /// Walks the chain Run built from the delayed variables in m_AlgSequence and, for each
        /// alive one, pushes its first input's value with the current time.
        /// </summary>
        private void SampleDelays(DelayedVariable delay, double time)
        {
            for (; delay != null; delay = delay.Next)
            {
                if (delay.IsFlagged(FLAG.ALIVE))
                {
                    delay.Push(delay.RightSideVariables[0].Value, time);
                }
            }
        }

        public RESULT Run(double startTime, double endTime, double step)
        {
            FLAG f;
            RESULT iRet = RESULT.OK;
            DelayedVariable delayHead = null, delayLook = null;
            // RUNNING makes the Time setter refuse backward moves for the rest of the run.
            m_fStatus = EXECUTION_STATUS.RUNNING;

            m_time = startTime;
            m_timeLimit = endTime;
            m_step = step;
            // The caller's step is restored in finally, so per-step changes made through
            // OnIncrementTime do not outlive the run.
            double saveStep = step;
            try
            {
                LogString("\n");
                LogWriteLine("Run(" + startTime + "," + endTime + "," + step + ") 開始");
                if (OnBeforeComputation(this, m_time, m_step) == false)
                {
                    m_fStatus = EXECUTION_STATUS.INACTIVE;
                    iRet = RESULT.TERMINATED_BY_USER;
                    return iRet;
                }

                // Links every DelayedVariable in the sequence into a list through Next, last found
                // first, and counts it together with integrated, VOLATILE and CONDITIONED nodes in
                // N; N stays 0 for a purely algebraic model, which then gets one pass only.
                int N = 0;
                foreach (Variable node in m_AlgSequence)
                {
                    delayLook = node as DelayedVariable;
                    if (delayLook != null)
                    {
                        N++;
                        delayLook.Next = delayHead;
                        delayHead = delayLook;
                    }
                    else
                    {
                        if (node.IsFlagged(FLAG.INTEGRATED | FLAG.VOLATILE | FLAG.CONDITIONED))
                        {
                            N++;
                        }
                    }
                }
                // Builds the block solvers and, in transient mode, the integrator; FinalizeSolver
                // in finally calls the matching release hook.
                InitiateSolver();

                Step = step;
                int ii = 0;
                double jj = startTime;
                // TimeAdjust returns NaN once the time passes endTime by more than a relative
                // 1e-10, which ends the loop; a small overshoot is snapped to endTime so the final
                // stage still runs. For example, with endTime 10 and jj 10.0000000001 the loop
                // runs at exactly 10, but with jj 10.5 it stops.
                while (!double.IsNaN(jj = TimeAdjust(endTime, jj)))
                {
                    ii++;
					Time = jj;
                    // Stage flags for this step: every step, plus print time when OnIsPrintTime
                    // says so, final stage once jj reaches endTime, and initial stage while jj is
                    // at or before startTime.
                    f = FLAG.COMPUTED_EVERY_TIME;
                    if (OnIsPrintTime(this, jj, Step, endTime))
                    {
                        f |= FLAG.COMPUTED_PRINT_TIME;
                    }
                    if (jj >= endTime)
                    {
                        f |= FLAG.COMPUTED_FINAL_STAGE;
                    }
                    if (jj <= startTime)
                    {
                        f |= FLAG.COMPUTED_INITIAL_STAGE;
                    }
                    if (OnBeforeAlgebraicComputation(this, jj, Step, f) == false)
                    {
                        iRet = RESULT.TERMINATED_BY_USER;
                        return iRet;
                    }

                    ComputeAlgebraic(f, jj, Step);
                    OnAfterAlgebraicComputation(this, jj, Step, f);

                    // Delays sample after the algebraic pass so they record this step's values.
                    SampleDelays(delayHead, jj);
                    LogComputationSequence("Run: time =" + jj + " step =" + step);

                    if (N <= 0)
                    {
                        break;
                    }

                    // デフォルトでは　step と同じ
                    Step = OnIncrementTime(this, jj, Step, endTime) - jj;
                    // The Step setter drops negative values, so a callback returning a time before
                    // jj keeps the previous Step; a result equal to jj gives 0 and stops the loop.
                    if (Step <= 0)
                    {
                        break;
                    }
                    // The last step is shortened to land on endTime. Example: jj 9.7, step 0.5,
                    // endTime 10 gives Step 0.3, and the next pass runs at endTime with the
                    // final-stage flag.
                    if (jj + Step > endTime)
                    {
                        if (jj >= endTime)
                        {
                            break;
                        }
                        else
                        {
                            Step = endTime - jj;
                        }
                    }

                    // Integration happens only in transient runs and not under BW_EULER, whose
                    // integrated values are computed within ComputeAlgebraic.
                    if (m_fSteadyState == false && m_fIntegrator != INTEGRATOR.BW_EULER)
                    {
                        if (OnBeforeIntegration(this, jj, Step, f))
                        {
                            Integrate(f, jj, Step);
                        }
                        OnAfterIntegration(this, jj, Step, f);
                    }

                    // 時間を > 進める
                    jj += Step;
                }
            }
            catch (GException ex)
            {
                m_fStatus = EXECUTION_STATUS.INACTIVE;
                iRet = ex.result;
                LogWriteLine("Error in Run():" + ex.Message);
            }
            catch (Exception e)
            {
                m_fStatus = EXECUTION_STATUS.INACTIVE;
                iRet = RESULT.ERROR_UNDEFINED;
                LogWriteLine("Undefine error in Run():" + e.Message);
            }
            finally
            {
                // Runs on every exit, the user-terminated and failed paths included.
                FinalizeSolver();
                ResetIndex();
                OnAfterComputation(this, m_time, m_step);
                m_fStatus = EXECUTION_STATUS.INACTIVE;
                LogWriteLine("Run(" + startTime + "," + m_time + "," + m_step + ") 終了");
                Step = saveStep;
            }
            return iRet;
        }

        internal double ComputeValueAt(Variable node, double time, double step)
        {
            // Under BW_EULER an integrated node's value comes from the BwEuler integrator by its
            // Index; every other node uses its own OnComputeValueAt.
            if (node.IsIntegrated() && (m_fIntegrator == INTEGRATOR.BW_EULER))
            {
                return ((BwEuler)m_Integrator).Compute(this, time, step, node.Index);
            }
            return node.OnComputeValueAt(this, node, time, step);
        }

        private void InitiateSolver()
        {
            int nNodes = m_AlgSequence.Count;
            int k = 0, ixMaxDim = 0;
            BlockSolver block = null;
            bool fNeedFull = false;
            int maxNonZeros = 0;

            // The static BlockInitiater and BlockFinalizer hooks are shared by all Processor
            // instances, and the choice below replaces whatever an earlier run set.
            m_blockSolver.Clear();

            if (m_fUseMklSolver)
            {
                BlockSolver.BlockInitiater = SolralixSolver.AllocTag;
                BlockSolver.BlockFinalizer = SolralixSolver.FreeTag;
            }
            else
            {
                BlockSolver.BlockInitiater = LuSolver.AllocTag;
                BlockSolver.BlockFinalizer = LuSolver.FreeTag;
            }
            // Walks m_AlgSequence and opens a block at each free node, sized by the paired T. With
            // AlgebraicSequence's layout (Fs, internal nodes, Ts) the block spans from its first F
            // to its last T. Example: sequence x, F1, F2, a, b, T1, T2, y with size 2: IndexStart
            // 1, i jumps to 3, the scan stops at T1 (5), IndexEnd = 5 + 2 - 1 = 6, and the loop
            // resumes at y.
            for (int i = 0; i < nNodes; i++)
            {
                block = null;
                Variable node = m_AlgSequence[i];
                if (node.IsFree())
                {
                    // node.Label is the VariableF wrapper left by the pairing step.
                    VariableT varT = ((VariableF)node.Label).PairedVariableT();
                    if (m_fUseMklSolver)
                    {
                        block = new SolralixSolver(this, k = varT.Size);
                    }
                    else
                    {
                        block = new LuSolver(this, k = varT.Size);
                    }
                    if (k > ixMaxDim)
                    {
                        ixMaxDim = k;
                    }
                }
                if (block != null)
                {
                    m_blockSolver.Add(block);
                    block.IndexStart = i;
                    i += k;

                    int ii = i;
                    while (ii < nNodes)
                    {
                        if (m_AlgSequence[ii].IsTargeted())
                        {
                            break;
                        }
                        ii++;
                    }
                    i = ii + k - 1;
                    block.IndexEnd = i;
                    // Sparse blocks contribute their non-zero count to the maximum passed to the
                    // initiater; any dense block sets fNeedFull.
                    int nonZeros = block.CountAndSetNonZeros(this, m_AlgSequence);
                    if (block.IsSparse)
                    {
                        if (nonZeros > maxNonZeros)
                        {
                            maxNonZeros = nonZeros;
                        }
                    }
                    else
                    {
                        fNeedFull = true;
                    }
                    block.LogInfo(" ブロック(" + m_blockSolver.Count + ")の情報：");
                }
            }
            if (ixMaxDim > 0)
            {
                if (m_fUseMklSolver)
                {
                    if (fNeedFull == false)
                    {
                        ixMaxDim = -ixMaxDim;	// feedfullが必要なければ、-の符号で示す
                    }
                }
                // The initiater is called once, sized for the largest block and the largest sparse
                // non-zero count, and only when at least one block exists.
                BlockSolver.BlockInitiater(this, ixMaxDim, maxNonZeros);
            }
            if (m_fSteadyState)
            {
                return;	// 定常状態では以下は不要
            }
            // Integrator values without a case fall back to External.
            switch (m_fIntegrator)
            {
                case INTEGRATOR.EULER:
                    m_Integrator = new Euler(m_AlgSequence);
                    break;
                case INTEGRATOR.BW_EULER:
                    m_Integrator = new BwEuler(m_AlgSequence);
                    break;
                case INTEGRATOR.RUNGE_KUTTA:
                    m_Integrator = new RungeKutta(m_AlgSequence);
                    break;
                default:
                    m_Integrator = new External(m_AlgSequence);
                    break;
            }
        }

        private void FinalizeSolver()
        {
            BlockSolver.BlockFinalizer(this);
        }

        internal void ComputeAlgebraic(FLAG f, double time, double step)
        {
            int nNodes = m_AlgSequence.Count;
            int ib = 0;
            // Under BW_EULER the integrator state is saved before each pass.
            if (!m_fSteadyState)
            {
                if (m_Integrator != null)
                {
                    if (m_fIntegrator == INTEGRATOR.BW_EULER)
                    {
                        ((BwEuler)m_Integrator).Save();
                        // The initial pass takes no step: the integrated values stay at their start.
                        if ((f & FLAG.COMPUTED_INITIAL_STAGE) != 0) step = 0;
                    }
                }
            }
            // Walks the sequence once, skipping nodes that fail the stage-flag test. A free node
            // starts a block: the next block solver solves the whole block and the loop continues
            // from the index Solve returns. Outside BW_EULER integrated nodes are left alone here,
            // since the integrator sets them.
            for (int i = 0; i < nNodes; i++)
            {
                Variable node = m_AlgSequence[i];
                if (node.IsFlagged(f) == false)
                {
                    continue;
                }
                if (node.IsFree())
                {
                    i = m_blockSolver[ib++].Solve(m_AlgSequence, time, step);
                }
                else if (node.IsIntegrated())
                {
                    if (m_fIntegrator == INTEGRATOR.BW_EULER)
                    {
                        node.Value = ((BwEuler)m_Integrator).Compute(this, time, step, node.Index);
                    }
                }
                else
                {
                    node.Value = ComputeValueAt(node, time, step);
                }
            }
        }

        private void Integrate(FLAG f, double time, double step)
        {
            if (m_fSteadyState)
            {
                return;
            }
            // EULER, RUNGE_KUTTA and EXTERNAL advance through DoIntegrate; BW_EULER and steady
            // mode do nothing here.
            switch (m_fIntegrator)
            {
                case INTEGRATOR.EULER:
                    m_Integrator.DoIntegrate(this, time, step);
                    break;
                case INTEGRATOR.RUNGE_KUTTA:
                    m_Integrator.DoIntegrate(this, time, step);
                    break;
                case INTEGRATOR.EXTERNAL:
                    m_Integrator.DoIntegrate(this, time, step);
                    break;
                default:
                    break;
            }
        }

        #endregion

    }
}
