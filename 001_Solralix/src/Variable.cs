/*
 * VariableF links a Variable F to its PairedT, DividedT and NextVariableToT variables. VariableT
 * links a Variable T to its PairedF and DividedF variables, and also holds an Order, an ID and a
 * list of connected VariableF nodes. Both save themselves as integer records of variable indices,
 * with -1 standing for null. They restore by resolving those indices against the processor's
 * Variables list. VariableT also resolves its connected list against m_VariableFs, so that list
 * must be filled first.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using SolralixSerializer;
namespace Solralix
{
    internal class VariableF
    {
        public Variable F;
        public Variable PairedT;
        public Variable DividedT;
        public Variable NextVariableToT;
        public int      Index;
        public VariableF()
        {
            F = null;
            PairedT = null;
            DividedT = null;
            NextVariableToT = null;
            Index = -1;
        }
        /// <summary>
        /// Index keeps its default 0 here, while the parameterless constructor sets -1.
        /// </summary>
        public VariableF(Variable node)
        {
            F = node;
            PairedT = null;
            DividedT = null;
            NextVariableToT = null;
        }
        public VariableF(Variable node_a, Variable node_g)
        {
            F = node_a;
            PairedT = null;
            DividedT = node_g;
            NextVariableToT = null;
        }
        /// <summary>
        /// Writes one F record: Index, then the Index of F, PairedT, DividedT and NextVariableToT
        /// in that order, with -1 for any null reference.
        /// </summary>
        public void Save(object parent,TextWriter sw)
        {
          int x = -1; int y = -1;int z = -1;int w = -1;
          if( F != null ) x = F.Index;
          if( PairedT != null ) y = PairedT.Index;
          if( DividedT != null ) z = DividedT.Index;
          if( NextVariableToT != null ) w = NextVariableToT.Index;
          DIO.WriteArrayRecord<int>(sw,"F",new int[]{Index,x,y,z,w},null);
        }
        /// <summary>
        /// Reads the five integers in the order Save wrote them. A negative index leaves its
        /// reference null; any other index must be a valid position in pr.Variables.
        /// </summary>
        public void Restore(object parent,TextReader sr)
        {
          Processor pr = (Processor)parent;
          F = null; PairedT = null; DividedT = null; NextVariableToT = null; Index = -1;
          int[] index = DIO.ReadVectorRecord<int>(sr,"F",null,new DIO.ConvertFromString<int>(DIO.ParseInt));
          Index = index[0];
          if( index[1] >= 0 ) F = pr.Variables[index[1]];
          if( index[2] >= 0 ) PairedT = pr.Variables[index[2]];
          if( index[3] >= 0 ) DividedT = pr.Variables[index[3]];
          if( index[4] >= 0 ) NextVariableToT = pr.Variables[index[4]];
        }
        /// <summary>
        /// Returns the VariableT held in PairedT's Label, or null if the label is another type.
        /// PairedT must not be null.
        /// </summary>
        public VariableT PairedVariableT()
        {
            return PairedT.Label as VariableT;
        }

    }


    internal class VariableT : IComparable
    {
        public Variable T;
        public Variable PairedF;
        public Variable DividedF;
        public int NextF;
        public int ID;
        public int Order;   // computed order of the block
        public int Index;
        public List<VariableF> ConnectedFs = new List<VariableF>();
        public VariableT()
        {
            T = null; PairedF = null; DividedF = null;
            NextF = -1;
            ID = -1;
            Order = -1;
            Index = -1;
        }
        public VariableT(Variable node)
        {
            T = node; PairedF = null; DividedF = null;
            Order = 0; ID = 0; NextF = 0; ConnectedFs.Clear();
        }
        public VariableT(Variable node_g, Variable node_a)
        {
            T = node_g; PairedF = null; DividedF = node_a;
            Order = 0; ID = 0; NextF = 0; ConnectedFs.Clear();
        }
        public int Block
        {
            get { return Order; }
            internal set { Order = value; }
        }
        public int Size
        {
            get { return ID; }
        }
        internal VariableF GetNextF()
        {
            // Returns one connected F per call in list order, advancing NextF, then null once the
            // list is used up. For example, two entries with NextF 0 give entry 0, then entry 1,
            // then null.
            return NextF < ConnectedFs.Count ? ConnectedFs[NextF++] : null;
        }
        #region IComparable Members
        int IComparable.CompareTo(Object nodeG)
        {
            // A higher Order sorts first, and equal orders fall back to ascending ID. For example,
            // Orders 3 and 1 put 3 first, and two entries with Order 2 and IDs 5 and 7 put 5
            // first.
            if (Order == ((VariableT)nodeG).Order)
            {
                return ID - ((VariableT)nodeG).ID;
            }
            return -(Order - ((VariableT)nodeG).Order);
        }
        #endregion IComparable Members
        public void Save(object parent,TextWriter sw)
        {
            int x = -1; int y = -1; int z = -1;
            if (T != null) x = T.Index;
            if (PairedF != null) y = PairedF.Index;
            if (DividedF != null) z = DividedF.Index;
            DIO.WriteArrayRecord<int>(sw,"T", new int[] { Index, x, y, z, ID, Order, NextF }, null);
            // Connected list is written as an array record (length, then the count followed by
            // each VariableF Index, one tab apart, then the record counter), as Restore reads it.
            StringBuilder sb = new StringBuilder("ConnectedFs\t" + (ConnectedFs.Count + 1) + "\t" + ConnectedFs.Count);
            for (int i = 0; i < ConnectedFs.Count; i++)
                sb.Append("\t" + ConnectedFs[i].Index);
            sb.Append(DIO.EOR + "\t" + ++DIO.RecordCounter);
            sw.WriteLine(sb.ToString());
        }
        public void Restore(object parent,TextReader sr)
        {
          Processor pr = (Processor)parent;
          // The list is emptied first so that restoring into an existing object does not add
          // duplicates.
          ConnectedFs.Clear();
          int[] index = DIO.ReadVectorRecord<int>(sr,"T",null,new DIO.ConvertFromString<int>(DIO.ParseInt));
          Index = index[0];
          if( index[1] >= 0 ) T = pr.Variables[index[1]];
          if( index[2] >= 0 ) PairedF = pr.Variables[index[2]];
          if( index[3] >= 0 ) DividedF = pr.Variables[index[3]];
          ID = index[4]; Order = index[5]; NextF = index[6];
          index = DIO.ReadVectorRecord<int>(sr,"ConnectedFs",null,new DIO.ConvertFromString<int>(DIO.ParseInt));
          // index[0] is the count of entries; each following integer is a position in
          // pr.m_VariableFs.
          for( int i = 0; i < index[0]; i++ ) ConnectedFs.Add(pr.m_VariableFs[index[1+i]]);
        }

    }
}
