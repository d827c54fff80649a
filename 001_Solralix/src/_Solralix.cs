/*
 * Provides library start-up and licensing state, plus the Variable node of a computation graph.
 * The first _Solralix construction or InitSystem call checks the solver. It then rebuilds and
 * saves a settings file kept beside this assembly, holding environment, version, processor and
 * PATH details; SetLicense records the license class once. Variable inherits _Solralix, so
 * creating one also triggers that start-up. A Variable stores a value, the right-hand-side
 * variables it depends on, a compute delegate and a flag word whose low 13 bits are user flags and
 * whose higher bits are system state. It serializes itself through DIO records and reaches paired
 * VariableF/VariableT objects through an untyped Label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Runtime.CompilerServices;

using Sytator;
using SolralixSerializer;

namespace Solralix {
    public abstract class _Solralix {
        static int[] gVersions = { 1, 0, 0, 1, 0 };
        /// <summary>
        /// Cfg(true) bases the settings file on this assembly's location rather than on the host
        /// program.
        /// </summary>
        static Cfg gCfg = new Cfg(true);

        [DllImport("Sytator.C++.dll")]
        static extern int RegCheckLic(
            int m,
            int c);

        [DllImport("Sytator.C++.dll")]
        static extern int RegCheckDate(
            int m,
            int d);

        [DllImport("Sytator.C++.dll")]
        internal static extern int GetMklVersion(
            byte[] st,
            int len);

        /// <summary>
        /// Stays 0 until SetLicense succeeds, then becomes 1, 2 or 3 depending on the serial. Any
        /// nonzero value makes later SetLicense calls return false.
        /// </summary>
        static int gLic = 0;
        static bool gfInitialized = false;
        static VectorDenseInt gVectorLic = null;

        /// <summary>
        /// Every construction, including that of each Variable, calls InitSystem; only the first
        /// call does the work.
        /// </summary>
        public _Solralix() {
            InitSystem();
        }
        public static int[] Version {
            get { return gVersions; }
        }
        internal static void InitSystem() {
            // gfInitialized is set after CheckSolver returns and before the settings are built;
            // every later call returns here.
            if (gfInitialized) return;
            _Sytator.CheckSolver();
            gVectorLic = new VectorDenseInt(1);
            gfInitialized = true;
            // Clear discards the configuration in memory and marks it modified, so the Save at the
            // end writes the file rather than skipping.
            gCfg.Clear();
            Group g = gCfg.GetGroup("");
            g.Comments.Add("; Solralix (Digital Simulation Library) for .Net \n" +
                "; " + " Copyright © 2012 Taro Sample. All rights reserved. \n" +
            "; " + "   Mail to: solralix@simlib.example\n" +
            "; " + "   Web    : http://www.simlib.example");
            // Licensed is reset to "False" on each start; SetLicense switches it.
            gCfg["User", "Licensed"] = "False";
            gCfg["Date", "Accessed"] = DateTime.Now.ToString();
            if (Environment.Is64BitOperatingSystem)
                gCfg["Environment", "OS"] = "64";
            else gCfg["Environment", "OS"] = "32";
            if (Environment.Is64BitProcess)
                gCfg["Environment", "Application"] = "64";
            else
                gCfg["Environment", "Application"] = "32";

            // Each part is followed by a dot, so { 1, 0, 0, 1, 0 } becomes "1.0.0.1.0.".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < gVersions.Length; i++)
                sb.Append(gVersions[i] + ".");
            gCfg["Versions", "Solralix"] = sb.ToString();

            gCfg["Versions", "Solver"] = GetVersionString();

            sb.Clear();
            for (int i = 0; i < DIO.Version.Length; i++)
                sb.Append(DIO.Version[i] + ".");
            gCfg["Versions", "SolralixSerializer"] = sb.ToString();

            gCfg["Processors", "Count"] = SolralixSolver.SolralixGetNumOfProcessors() + "";
            // Each PATH entry containing "Intel" or "intel" is stored in group Intel under keys 1,
            // 2, and so on, in PATH order.
            string st = Environment.GetEnvironmentVariable("Path");
            if (st != null) {
                string[] sts = st.Split(';');
                int index = 0;
                foreach (string stx in sts) {
                    if (stx.Contains("Intel") || stx.Contains("intel")) {
                        index++;
                        gCfg["Intel", "" + index] = stx;
                    }
                }
            }
            gCfg.Save();
        }

        public static bool CheckSolver() {
            return _Sytator.CheckSolver();
        }
        public static string User {
            get { return _Sytator.User; }
        }
        public static string Serial {
            get { return _Sytator.Serial; }
        }
        /// <summary>
        /// Returns false if a license was already recorded in this process or if _Sytator rejects
        /// the data. The second character of serial picks the class: 'P' gives gLic 3, 'A' gives 1,
        /// and anything else gives 2. For the last two classes, the stored name adds the user text
        /// before the first '(' to a fixed label.
        /// </summary>
        public static bool SetLicense(string user, string serial, string key) {
            InitSystem();
            if (gLic != 0) return false;
            if (!_Sytator.SetLicense(user, serial, key)) return false;
            gCfg["User", "Licensed"] = "True";
            if (serial.Substring(1, 1) == "P") {
                gCfg["User", "Name"] = "商用ライセンス";
                gLic = 3;
            }
            else if (serial.Substring(1, 1) == "A") {
                gCfg["User", "Name"] = "限定ライセンス：" + user.Split('(')[0];
                gLic = 1;
            }
            else {
                gCfg["User", "Name"] = "個人ライセンス：" + user.Split('(')[0];
                gLic = 2;
            }
            gCfg["User", "Serial"] = serial;
            gCfg.Save();
            return true;
        }

        /// <summary>
        /// Builds the version parts, each followed by a dot, then "#", the solver version, ":" and
        /// the text the native call writes into buf, decoded as ASCII up to the returned length.
        /// Any exception, such as one from a missing native DLL, becomes the returned string
        /// instead.
        /// </summary>
        public static string GetVersionString() {
            StringBuilder sb = new StringBuilder();
            byte[] buf = new byte[1000];
            for (int i = 0; i < gVersions.Length; i++)
                sb.Append(gVersions[i] + ".");
            string stVersion;
            try {
                int len = GetMklVersion(buf, 1000);
                string stMkl = Encoding.ASCII.GetString(buf, 0, len);
                stVersion = sb.ToString() + "#" + SolralixSolver.GetMklSolverVersion() + ":" + stMkl;
            } catch (Exception e) {
                stVersion = e.Message;
            }
            return stVersion;
        }
    }
    public class Variable : _Solralix, ISolralixSerializable {
        public delegate double AtComputeValueAt(Processor pr, Variable self, double time, double step);
        /// <summary>
        /// Selects the low 13 bits of m_Flag, which callers may change through USERFLAG; the bits
        /// above are system state.
        /// </summary>
        const uint UserFlagMask = 0x1FFF;
        List<Variable> m_RHSVs = new List<Variable>();
        string m_stName = "";

        internal FLAG m_Flag;
        object m_Tag;
        object m_label;
        int m_Score;
        double m_Value;
		AtComputeValueAt m_ComputeValueAt;
        /// <summary>
        /// Serves as the backing field of Index and also as the cursor of GetNextRightSideVariable,
        /// which advances it.
        /// </summary>
        internal int RightSideCounter;

        public Variable(){}
        /// <summary>
        /// Each constructor taking a Processor adds the new variable to pr.Variables after setting
        /// its name, flags, value and right-hand sides; the parameterless one registers nothing.
        /// </summary>
        public Variable(Processor pr){ pr.Variables.Add(this); }
        public Variable(Processor pr, string name) { Name = name; pr.Variables.Add(this); }
        public Variable(Processor pr, string name, USERFLAG flag) { Name = name; Flag = flag; pr.Variables.Add(this); }
        public Variable(Processor pr, string name, USERFLAG flag, double v) { Name = name; Flag = flag; Value = v;  pr.Variables.Add(this); }
        public Variable(Processor pr, string name, USERFLAG flag, double v, params Variable[] vars) { Name = name; Flag = flag; Value = v; SetRightSideVariables(vars);  pr.Variables.Add(this); }


        /// <summary>
        /// Produces one fixed-layout debug line. It starts with the name padded or cut to 20
        /// characters, then one letter per set flag in bar-separated blocks. Next comes the value,
        /// padded or cut to 22 characters, in brackets. It ends with name=(rhs,...) when a
        /// delegate, integration or DelayedVariable can produce the value, and name?(...)
        /// otherwise.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append((m_stName + "                    ").Substring(0,20));
            sb.Append(":");
            if (IsFlagged(FLAG.SET))
                sb.Append("S");
            else sb.Append(" ");
            if (IsFlagged(FLAG.TARGETED))
                sb.Append("T");
            else sb.Append(" ");
            if (IsFlagged(FLAG.DIVISIBLE))
                sb.Append("D");
            else sb.Append(" ");
            if (IsFlagged(FLAG.INDIVISIBLE))
                sb.Append("N");
            else sb.Append(" ");
            if (IsFlagged(FLAG.CONDITIONED))
                sb.Append("C");
            else sb.Append(" ");
            if (IsFlagged(FLAG.VOLATILE))
                sb.Append("V");
            else sb.Append(" ");
            sb.Append("|");
            if (IsFlagged(FLAG.PRINT_INITIAL_STAGE))
                sb.Append("I");
            else sb.Append(" ");
            if (IsFlagged(FLAG.PRINT_PRINT_TIME))
                sb.Append("P");
            else sb.Append(" ");
            if (IsFlagged(FLAG.PRINT_EVERY_TIME))
                sb.Append("E");
            else sb.Append(" ");
            if (IsFlagged(FLAG.PRINT_FINAL_STAGE))
                sb.Append("F");
            else sb.Append(" ");
            if (IsFlagged(FLAG.PRINT_NOT_OUTPUT))
                sb.Append("N");
            else sb.Append(" ");
            sb.Append("|");
            if (IsFlagged(FLAG.ALIVE))
                sb.Append("Al");
            else sb.Append("  ");
            if (IsFlagged(FLAG.FREE))
                sb.Append("Fr");
            else sb.Append("  ");
            if (IsFlagged(FLAG.DIVIDED)) {
                if (IsFlagged(FLAG.FREE))
                    sb.Append("Df");
                if (IsFlagged(FLAG.TARGETED))
                    sb.Append("Dt");
            }
            else sb.Append("  ");
            if (IsFlagged(FLAG.INTEGRATED)) {
                if (Is(FLAG.INTEGRATED_F))
                    sb.Append("If");
                else
                    sb.Append("In");
            }
            else sb.Append("  ");
            if (IsFlagged(FLAG.DERIVATIVE)) {
                if (Is(FLAG.DERIVATIVE_T))
                    sb.Append("Dz");
                else
                    sb.Append("Dr");
            }
            else sb.Append("  ");
            if (IsFlagged(FLAG.ST))
                sb.Append("St");
            else sb.Append("  ");
            if (IsFlagged(FLAG.FIXED))
                sb.Append("Fx");
            else sb.Append("  ");
            if (IsFlagged(FLAG.CONSTANT))
                sb.Append("Cn");
            else sb.Append("  ");
            sb.Append("|");
            if (IsFlagged(FLAG.COMPUTED_INITIAL_STAGE))
                sb.Append("I");
            else sb.Append(" ");
            if (IsFlagged(FLAG.COMPUTED_PRINT_TIME))
                sb.Append("P");
            else sb.Append(" ");
            if (IsFlagged(FLAG.COMPUTED_EVERY_TIME))
                sb.Append("E");
            else sb.Append(" ");
            if (IsFlagged(FLAG.COMPUTED_FINAL_STAGE))
                sb.Append("F");
            else sb.Append(" ");
            sb.Append("[" + (Value + "                      ").Substring(0, 22) + "]");
            sb.Append(m_stName);
            if (ComputeValueAt != null  || IsIntegrated() || (this is DelayedVariable)) {
                sb.Append("=(");
            } else {
                sb.Append("?(");
            }
            if (RightSideVariables.Count > 0) {
                int n = RightSideVariables.Count;
                sb.Append(RightSideVariables[0].Name);
                for (int i = 1; i < n; i++) sb.Append("," + RightSideVariables[i].Name);
            }
            sb.Append(")");
            return sb.ToString();
        }
		
		public USERFLAG Flag {
            // Reading masks off the system bits; writing replaces only the user bits. Example:
            // with m_Flag at 0x12005, setting 0x3 keeps 0x12000 and gives 0x12003.
            get { return (USERFLAG)((uint)m_Flag & UserFlagMask); }
            set { m_Flag = (FLAG)(((uint)m_Flag & ~UserFlagMask) | ((uint)value & UserFlagMask)); }
		}
		public FLAG SystemFlag{ get { return (FLAG)m_Flag; } }
		/// <summary>
		/// Clears every user bit and keeps the system bits.
		/// </summary>
		public void ClearFlag() {
			m_Flag = (FLAG)((uint)m_Flag & ~UserFlagMask);
		}
		public void ClearFlag(USERFLAG flag) { m_Flag = (FLAG)((uint)m_Flag & ~(UserFlagMask & (uint)flag)); }
		public void SetFlag(USERFLAG flag) { m_Flag = (FLAG)((uint)m_Flag | (UserFlagMask & (uint)flag)); }

		/// <summary>
		/// The USERFLAG overloads first drop any bit outside the mask, so a USERFLAG value cannot
		/// test system bits.
		/// </summary>
		public bool IsFlagged(USERFLAG f) { 
			return IsFlagged((FLAG)(UserFlagMask & (uint)f));
		}
		public bool Is(USERFLAG f) { 
			return Is ((FLAG)(UserFlagMask & (uint)f));
		}
        /// <summary>
        /// IsFlagged is true when any bit of f is set, while Is requires all of them. With f =
        /// TARGETED | SET, IsFlagged needs one of the two and Is needs both.
        /// </summary>
        public bool IsFlagged(FLAG f) {
            return !((m_Flag & f) == 0);
        }
        public bool Is(FLAG f) {
            return (m_Flag & f) == f;
        }
        /// <summary>
        /// A free variable stays free, and a targeted or set one cannot become free. An
        /// INTEGRATED_F variable can; otherwise only a variable with no right-hand sides can.
        /// </summary>
        public bool CanBeFree() {
            if (IsFree())
                return true;

            if (IsFlagged(FLAG.TARGETED | FLAG.SET)) return false;
            if (IsFlagged(FLAG.INTEGRATED_F)) return true;
            return m_RHSVs.Count == 0;
        }
        public bool IsFree() {
            return IsFlagged(FLAG.FREE | FLAG.INTEGRATED_F);
        }
        public bool IsTargeted() {
            // Having all ST bits set overrides TARGETED and DERIVATIVE_T.
            if (Is(FLAG.ST)) return false;
            return IsFlagged(FLAG.TARGETED | FLAG.DERIVATIVE_T);
        }
        public bool IsDivided() {
            return IsFlagged(FLAG.DIVIDED);
        }
        /// <summary>
        /// True for INTEGRATED without any INTEGRATED_F bit; IsDerivative applies the same rule to
        /// DERIVATIVE and DERIVATIVE_T.
        /// </summary>
        public bool IsIntegrated() {
            if (!IsFlagged(FLAG.INTEGRATED)) return false;
            if (IsFlagged(FLAG.INTEGRATED_F)) return false;
            return true;
        }
        public bool IsDerivative() {
            if (!IsFlagged(FLAG.DERIVATIVE)) return false;
            if (IsFlagged(FLAG.DERIVATIVE_T)) return false;
            return true;
        }
        public bool IsFixed() {
            return IsFlagged(FLAG.CONSTANT | FLAG.FIXED);
        }
        public bool IsConstant() {
            return IsFlagged(FLAG.CONSTANT);
        }
        public bool IsAlive() {
            if (IsFlagged(FLAG.ALIVE))
                return true;
            return false;
        }
        
        internal void ClearFlag(FLAG flag) { m_Flag &= ~flag;}
        internal void SetFlag(FLAG flag) { m_Flag |= flag; }
        internal bool IsInStack() {
            return IsFlagged (FLAG.STACKED);
        }
        internal bool IsChecked() {
            return IsFlagged(FLAG.CHECKED);
        }
        internal void SetCheck(bool f) {
            if (f) SetFlag(FLAG.CHECKED);
            else ClearFlag(FLAG.CHECKED);
        }
        internal bool IsSelected() {
            return IsFlagged(FLAG.SELECTED);
        }
        internal void SetSelect(bool f) {
            if (f) SetFlag(FLAG.SELECTED);
            else ClearFlag(FLAG.SELECTED);
        }


        #region ISerializable Members with ID
        public virtual void Save(object parent, System.IO.TextWriter sw) {}
        /// <summary>
        /// Writes four records in fixed order: V with index, name and label code; Flag with the
        /// whole flag word, system bits included; Value; and RHSVS with the Index of each
        /// right-hand side. RestoreContents reads them back in the same order.
        /// </summary>
        public virtual void SaveContents(object parent, System.IO.TextWriter sw) {
            DIO.WriteArrayRecord<string>(sw, "V", 
                new [] {Index +"" , m_stName, SaveLabel()}, null);
            DIO.WriteArrayRecord<object>(sw, "Flag", new object[] { (uint)m_Flag}, null);
            DIO.WriteArrayRecord<object>(sw, "Value", new object[] { Value }, null);

            List<int> indices = new List<int>();
            for (int i = 0; i < m_RHSVs.Count; i++)
                indices.Add(m_RHSVs[i].Index);
            DIO.WriteListRecord<int>(sw, "RHSVS", indices, null);
        }
        public virtual void Restore(object parent, System.IO.TextReader sr) { }
        /// <summary>
        /// Right-hand-side indices are resolved against pr.Variables, and labels against the
        /// processor's lists. Those lists must therefore already hold every referenced variable
        /// before this runs.
        /// </summary>
        public virtual void RestoreContents(object parent, System.IO.TextReader sr) {
            Processor pr = (Processor)parent;
            m_RHSVs.Clear();
            string[] sts = DIO.ReadVectorRecord<string>(sr, "V", null, DIO.ParseString);
            Name = sts[1];
            RestoreLabel((Processor)parent, sts[2]);
            uint[] flags = DIO.ReadVectorRecord<uint>(sr, "Flag", null, DIO.ParseUInt);
            m_Flag = (FLAG)flags[0];
            double[] v = DIO.ReadVectorRecord<double>(sr, "Value", null, DIO.ParseDouble);
            Value = v[0];
            List<int> RHSVs = DIO.ReadListRecord<int>(sr, "RHSVS", null, DIO.ParseInt);
            for (int i = 0; i < RHSVs.Count; i++)
                m_RHSVs.Add(pr.Variables[RHSVs[i]]);
        }

        #endregion
        /// <summary>
        /// Follows the label: a VariableF gives its NextVariableToT, a VariableT its PairedF, and
        /// any other Variable gives itself. A missing label, or one of any other type, gives null.
        /// </summary>
        public Variable NextVariableToT () {
			if (Label == null) return null;
			VariableF f = Label as VariableF;
			if (f != null) return f.NextVariableToT;
			VariableT t = Label as VariableT;
			if (t != null) return t.PairedF;
			Variable v = Label as Variable;
			if (v != null) return v;
            return null;
		}

		/// <summary>
		/// Encodes the label as kind:index, with "A" for VariableF, "G" for VariableT, "N" for
		/// another Variable and "-:-" for none. Any other label type is written as "?:?", which
		/// RestoreLabel reads back as no label.
		/// </summary>
		private string SaveLabel () {
			if (Label == null) return "-:-";
			VariableF f = Label as VariableF;
            if (f != null) return "A:"+ f.Index;
            VariableT t = Label as VariableT;
			if (t != null) return "G:"+ t.Index;
			Variable v = Label as Variable;
			if (v != null) return "N:" + v.Index;
			return "?:?";
		}
        internal void RestoreLabel(Processor pr, string st) {
			Label = null;
			string[] sts = st.Split (':');
			if (sts[0] == "-") return;
			if (sts[0] == "A") {
				Label = pr.m_VariableFs[int.Parse(sts[1])];
				return;
			} else if (sts[0] == "G") {
				Label = pr.m_VariableTs[int.Parse(sts[1])];
				return;
			} else if (sts[0] == "N") {
				Label = pr.m_Variables[int.Parse(sts[1])];
				return;
			}
		}

        public AtComputeValueAt ComputeValueAt {
			get { return m_ComputeValueAt; }
			set { m_ComputeValueAt = value;}
		}
		
        /// <summary>
        /// With no delegate set, GException.Throw is called with ERROR_UNABLE_TO_COMPUTE; otherwise
        /// the delegate's result is returned.
        /// </summary>
        public virtual double OnComputeValueAt (Processor pr, Variable self, double time, double step) {
            if (m_ComputeValueAt == null) {
                GException.Throw(RESULT.ERROR_UNABLE_TO_COMPUTE, m_stName + "の値を計算する手段がありません。");
            }
            return m_ComputeValueAt(pr, self, time, step);
		}

		/// <summary>
		/// Index 0 is this variable's own value, and any other i maps to right-hand side i - 1, so
		/// this[2] reads or writes RightSideVariables[1].Value.
		/// </summary>
		public double this[int i] {
            get { 
                if (i == 0) return Value;
			    return m_RHSVs[i-1].Value;
			}
            set { 
                if (i == 0) {
                    Value = value;
                    return;
                }
			    m_RHSVs[i-1].Value=value;
			}
		}
		/// <summary>
		/// Creates an instance of the runtime type through its parameterless constructor, so the
		/// clone is not added to any processor. It gets a new list holding the same right-hand-side
		/// objects, plus the same tag, flags, value and delegate, but no label.
		/// </summary>
		public virtual Variable Clone (string Name) {
			Variable v2 =(Variable)Activator.CreateInstance(this.GetType());
			v2.m_RHSVs = new List<Variable>(m_RHSVs);
			v2.Value = Value;
			v2.m_Tag = m_Tag;
			v2.m_Flag = m_Flag;
			v2.Name = Name;
			v2.m_ComputeValueAt= m_ComputeValueAt;
			return v2;
		}

        public string Name {
			get { return m_stName; }
			set { m_stName = value.Replace('\t',' '); }
		}
        public object Tag {
			get { return m_Tag; }
			set { m_Tag = value; }
		}
        public List<Variable> RightSideVariables {
			get { return m_RHSVs; }
			// A null assignment is ignored. A non-null list is stored as given, so later edits to
			// that list change this variable.
			set { if (value != null) { m_RHSVs = value; } }
		}
		/// <summary>
		/// SetRightSideVariables replaces the list contents and AddRightSideVariables appends to
		/// them; both return the new count.
		/// </summary>
		public int SetRightSideVariables (params Variable[] vars) {
			m_RHSVs.Clear();
			for (int i = 0; i < vars.Length; i++) m_RHSVs.Add(vars[i]);
			return m_RHSVs.Count;
		}
        public int AddRightSideVariables(params Variable[] vars) {
            for (int i = 0; i < vars.Length; i++) m_RHSVs.Add(vars[i]);
			return m_RHSVs.Count;
		}

        public double Value {
			get { return m_Value;}
			set { 
				m_Value = value;
				// When every DIVIDED_F bit is set, the label must be a VariableF, because the
				// value is copied on to its DividedT; any other label makes the cast throw.
				if (Is (FLAG.DIVIDED_F)) {
					VariableF f = (VariableF)Label;
					f.DividedT.Value = value;
				}
			}
		}

        /// <summary>
        /// A free variable continues to the NextVariableToT of a VariableF label, and a targeted
        /// one ends the chain. Any other variable continues to its label when that label is a
        /// Variable.
        /// </summary>
        internal Variable GetNextLinkedVariable () {
			if (IsFree()) {
				if (Label != null) {
					VariableF f = Label as VariableF;
					if (f != null) return f.NextVariableToT;
					return null;
				}
				return null;
			} else if (IsTargeted()){
				return null;
			} 
					
			return Label as Variable;
		}
		
		/// <summary>
		/// Index and OrderIndex share storage with RightSideCounter and Score respectively, so
		/// walking right-hand sides or scoring changes them.
		/// </summary>
		public int Index {
            get { return RightSideCounter; }
            internal set { RightSideCounter = value; } 
		}
        public int OrderIndex {
			get { return m_Score; }
			internal set { m_Score = value; }
		}
        public Variable Paired {
			get { 
				if (Label == null) return null;
				VariableF f = Label as VariableF;
				if (f != null) return f.PairedT;
				VariableT t = Label as VariableT;
				if (t != null) return t.PairedF;
				return null;
			}
		}

        internal object Label {
            get { return m_label; }
            set { m_label = value; }
        }
        internal int Score {
            get { return m_Score; }
            set { m_Score = value; }
        }

        /// <summary>
        /// Returns right-hand sides one per call by advancing RightSideCounter. For example, with
        /// two entries and the counter at 0, it returns the first, then the second, then null. Set
        /// and free variables yield nothing, and so do integrated ones when fTreatIasS treats them
        /// as set.
        /// </summary>
        internal Variable GetNextRightSideVariable (bool fTreatIasS) {
			if (IsFlagged(FLAG.SET)) return null;
			if (IsFree()) return null;

			if (IsFlagged(FLAG.INTEGRATED)) {
				if (fTreatIasS) 
					return null;
			}
			if (RightSideCounter >= m_RHSVs.Count) 
				return null;

			return m_RHSVs[RightSideCounter++];
		}
		
        /// <summary>
        /// Returns the live list, not a copy. It returns null for a free variable, or for an
        /// integrated one when fTreatIasS is set.
        /// </summary>
        internal List<Variable> GetRightSideVariables( bool fTreatIasS) {
			if (fTreatIasS) {
				if (IsFlagged(FLAG.INTEGRATED)) 
					return null;
			}
			if (IsFree()) return null;
			return m_RHSVs;
		}
		
    }
}
