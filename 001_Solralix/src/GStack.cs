/*
 * Keeps a stack of Variable objects on a reusable list. Each pushed variable gets FLAG.STACKED,
 * and that flag is cleared when the variable is popped or cleared. m_Count, not the list length,
 * marks the live top, so slots above it are reused by later pushes. Enumeration runs from top to
 * bottom, while EachFrom walks upward from a given index.
 */
using System;
using System.Collections.Generic;
namespace Solralix
{
    internal class GStack : System.Collections.IEnumerable
    {
        int m_Count;
        public int Count { get { return m_Count; } }
        List<Variable> m_stack = new List<Variable>();

        public GStack(int size)
        {
        }

        public void Clear()
        {
            for (int i = 0; i < m_Count; i++)
            {
                m_stack[i].ClearFlag(FLAG.STACKED); m_stack[i] = null;
            }
            m_Count = 0;
        }
        /// <summary>
        /// Reverses the slice from ix to the top in place. For example, entries a,b,c,d with ix 1
        /// become a,d,c,b. Flags stay unchanged.
        /// </summary>
        public void Revert(int ix)
        {
            int i = ix; int j = m_Count - 1;
            while (i < j)
            {
                Variable temp = m_stack[i];
                m_stack[i++] = m_stack[j];
                m_stack[j--] = temp;
            }
        }
        public override string ToString()
        {
            string s = "";
            for (int i = m_Count - 1; i >= 0; i--)
                s += i + ") " + m_stack[i] + "\n";
            return s;
        }
        public void Push(Variable obj)
        {
            // Appends only when there is no free slot above the top; otherwise it reuses a slot
            // that Pop or Clear set to null.
            if (m_Count >= m_stack.Count) m_stack.Add(obj);
            else m_stack[m_Count] = obj;
            m_Count++;
            obj.SetFlag(FLAG.STACKED);
        }
        public Variable Pop()
        {
            if (m_Count <= 0)
                return null;
            Variable top = m_stack[--m_Count];
            top.ClearFlag(FLAG.STACKED);
            m_stack[m_Count] = null;
            return top;
        }
        public Variable Peek()
        {
            return m_Count <= 0 ? null : m_stack[m_Count - 1];
        }
        /// <summary>
        /// Unlike the indexer, this reads the list directly without checking Count, so an index at
        /// or above the top may return null or throw.
        /// </summary>
        public Variable Peek(int i)
        {
            return m_stack[i];
        }
        /// <summary>
        /// Scans from the top down and returns the nearest targeted variable, or null if there is
        /// none.
        /// </summary>
        public Variable PeekG()
        {
            for (int i = m_Count - 1; i >= 0; i--)
                if (m_stack[i].IsTargeted())
                    return m_stack[i];
            return null;
        }
        public Variable this[int i]
        {
            get { return i >= 0 && i < m_Count ? m_stack[i] : null; }
        }
        #region IEnumerable Members
        public System.Collections.IEnumerator GetEnumerator()
        {
            for (int i = m_Count - 1; i >= 0; i--)
                yield return m_stack[i];
        }
        #endregion
        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        public System.Collections.IEnumerable EachFrom(int ix)
        {
            for(int i = ix;i < m_Count;i++)
              yield return m_stack[i];
        }
    }
}
