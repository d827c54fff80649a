/*
 * Abstract base over arrays whose elements live in native code; most members forward the handle
 * m_gmsl to an entry point of Sytator.C++.dll and turn a failing return into an MException throw.
 * The sort overloads validate their range in CheckSort before calling the native heap sort. Sort
 * and CopyN shift user indices by IndexBase to zero-based form before the call. The static scalar
 * operators share one shape: choose or clone a target, copy the source into it, then run a native
 * scalar kernel in place over N elements, where the sign of N tells the kernel which side the
 * scalar is on.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace Sytator
{

    public abstract class _Array : _Sytator
    {
        /// <summary>
        /// Cached result of SytatorArraySizeLimit; zero or less means not fetched yet, so SizeLimit
        /// queries the native side on first use.
        /// </summary>
        private int m_size_limit;

        /// <summary>
        /// Each declaration binds a native entry point; array arguments are handles passed as
        /// Int64, and most calls report status through an int return value.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayConjugate(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayCopy(Int64 t, Int64 s);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayAddDD(Int64 p, double v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArraySubDD(Int64 p, double v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayMultDD(Int64 p, double v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayDivDD(Int64 p, double v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayAddCC(Int64 p, Complex v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArraySubCC(Int64 p, Complex v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayMultCC(Int64 p, Complex v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayDivCC(Int64 p, Complex v, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayNegate(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArraySize(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayCount(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArraySizeLimit(Int64 p);
        /// <summary>
        /// Returns a struct whose status field is nonzero when the index is rejected and whose
        /// result field holds the element.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal extern static RESULT_COMPLEX SytatorArrayGetElement(Int64 p, int ix);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArraySetElement(Int64 p, int ix, Complex c);
        [DllImport("Sytator.C++.dll")]
        internal extern static double SytatorArrayGetAbsSum(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static double SytatorArrayGetSquareSum(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static double SytatorArrayGetMaxAbs(Int64 p);

        /// <summary>
        /// Copies n elements from s starting at ix_s into t starting at ix_t; both indices are
        /// already zero-based when CopyN calls it.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayCopyN(Int64 t, int ix_t, Int64 s, int ix_s, int n);
        [DllImport("Sytator.C++.dll")]
        internal extern static Complex SytatorArrayGetMinMax(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayFill(Int64 p, Complex v);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorArrayType(Int64 p);
        /// <summary>
        /// ix is an optional handle to an index vector (0 when there is none), LB and UB are a
        /// zero-based inclusive range, fRev is 1 for decreasing order, and add receives IndexBase.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal extern static void SytatorHpsort(Int64 p, Int64 ix, int LB, int UB, int fRev, int add);
        // -- Vector
        [DllImport("Sytator.C++.dll")]
        internal extern static RESULT_COMPLEX SytatorArraySum(Int64 p);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorVecVecAdd(Int64 c, Int64 a, Int64 b);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorVecVecSub(Int64 c, Int64 a, Int64 b);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorVecVecElementwiseMul(Int64 c, Int64 a, Int64 b, int fConj);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorVecVecElementwiseDiv(Int64 c, Int64 a, Int64 b);
        /// <summary>
        /// Returns VectorElement rather than an int status, so the result itself crosses back from
        /// native code.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal extern static VectorElement SytatorVecVecInnerMul(Int64 a, Int64 b, int fConj);
        [DllImport("Sytator.C++.dll")]
        internal extern static Int64 SytatorVecConvert(Int64 s, double eps);
        // -- Matrix
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorMatMatMul(Int64 c, Int64 a, Int64 b, int fConj);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorMatMatAdd(Int64 c, Int64 a, Int64 b, double alpha);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorMatVecMul(Int64 vl, Int64 m, Int64 vr, int fConj);
        [DllImport("Sytator.C++.dll")]
        internal extern static int SytatorVecMatMul(Int64 vl, Int64 vr, Int64 m, int fConj);

        //=========================== Property ===========================
        public ARRAY_TYPE ArrayType()
        {
            // The native int is cast straight to ARRAY_TYPE, so its values must line up with the
            // enum members below.
            return (ARRAY_TYPE)SytatorArrayType(m_gmsl);
        }

        /// <summary>
        /// Static twin of ArrayType(); it reads the handle of the given array instead of this one.
        /// </summary>
        static public ARRAY_TYPE ArrayType(_Array a)
        {
            return (ARRAY_TYPE)SytatorArrayType(a.m_gmsl);
        }

        public int SizeLimit
        {
            get
            {
                // A native answer of zero or less is not kept as a cached value, so the next read
                // asks the native side again.
                if (m_size_limit <= 0) m_size_limit = SytatorArraySizeLimit(m_gmsl);
                return m_size_limit;
            }
        }

        public int Size
        {
            get
            {
                // Size and Count are separate native queries; neither is cached, so each read
                // crosses into native code.
                return SytatorArraySize(m_gmsl);
            }
        }

        public int Count
        {
            get
            {
                return SytatorArrayCount(m_gmsl);
            }
        }

        /// <summary>
        /// This is checked before every SytatorHpsort call, so the native sort never sees a complex
        /// array, an inverted range, or an index vector shorter than the number of sorted elements.
        /// lb and ub arrive already shifted to zero-based form.
        /// </summary>
        private void CheckSort(VectorDenseInt ix, int lb, int ub)
        {
            // sorting complex arrays is not supported
            if (ArrayType() == ARRAY_TYPE.COMPLEX) MException.Throw("複素数配列のソートはサポートされていません。");

            if (lb > ub)
            {
                MException.Throw("ソート範囲指定(" + lb + "," + ub + ")が間違っています（下限>上限）。");
            }
            if (lb < (LBound - (int)IndexBase) || ub > (Count - (int)IndexBase))
            {   // error
                MException.Throw("ソート範囲(" + lb + "," + ub + ")が間違っています。");
            }
            if (ix != null)
            {
                int N = ub - lb + 1; // N個のソートであるため
                if (ix.Count < N)
                    MException.Throw("ソートインデックス配列のサイズ(" + ix.Count + ")が足りません(必要サイズ：" + N + ")。");
            }
        }

        /// <summary>
        /// Sorts the whole array in increasing order: lb and ub cover zero-based positions 0
        /// through Count-1. With an empty array ub is -1, so CheckSort throws on lb &gt; ub rather
        /// than returning.
        /// </summary>
        public void Sort()
        {
            int lb = 0;
            int ub = Count - 1;
            CheckSort(null, lb, ub);
            // The zero handle tells the native sort that no index vector is attached.
            SytatorHpsort(m_gmsl, (Int64)0, lb, ub, 0, (int)IndexBase);
        }

        public void Sort(bool Decreasing)
        {
            int lb = 0;
            int ub = Count - 1;
            CheckSort(null, lb, ub);
            SytatorHpsort(m_gmsl, (Int64)0, lb, ub, Decreasing ? 1 : 0, (int)IndexBase);
        }

        /// <summary>
        /// Sorts the whole array and passes the handle of Index to the native sort; CheckSort first
        /// requires Index.Count to be at least Count.
        /// </summary>
        public void Sort(VectorDenseInt Index)
        {
            int lb = 0;
            int ub = Count - 1;
            CheckSort(Index, lb, ub);
            SytatorHpsort(m_gmsl, _Sytator.GetPTR(Index), lb, ub, 0, (int)IndexBase);
        }

        public void Sort(VectorDenseInt Index, bool Decreasing)
        {
            int lb = 0;
            int ub = Count - 1;
            CheckSort(Index, lb, ub);
            SytatorHpsort(m_gmsl, _Sytator.GetPTR(Index), lb, ub, Decreasing ? 1 : 0, (int)IndexBase);
        }

        /// <summary>
        /// lb and ub come in the caller's index base and are shifted to zero-based form here before
        /// the check. Example: IndexBase 1, lb 1, ub 4 becomes 0 and 3, so four elements are sorted
        /// and Index needs at least four entries.
        /// </summary>
        public void Sort(VectorDenseInt Index, bool Decreasing, int lb, int ub)
        {
            lb = lb - (int)IndexBase;
            ub = ub - (int)IndexBase;
            CheckSort(Index, lb, ub);
            SytatorHpsort(m_gmsl, _Sytator.GetPTR(Index), lb, ub, Decreasing ? 1 : 0, (int)IndexBase);
        }

        public void Negate()
        {
            // The native return value is dropped, so Negate gives no error signal.
            SytatorArrayNegate(m_gmsl);
        }

        static public void Negate(_Array a)
        {
            SytatorArrayNegate(a.m_gmsl);
        }

        public int Fill(Complex v)
        {
            // Writes v into every element through native code and hands back the native return
            // value unchanged, without checking it.
            return SytatorArrayFill(m_gmsl, v);
        }

        static public int Fill(_Array a, Complex v)
        {
            return SytatorArrayFill(a.m_gmsl, v);
        }

        /// <summary>
        /// The index goes to native code as given, with no shift by IndexBase; any range check
        /// happens there.
        /// </summary>
        public virtual Complex this[int I]
        {
            get
            {
                RESULT_COMPLEX r = SytatorArrayGetElement(m_gmsl, I);
                // The getter fails on a nonzero status and the setter fails on a negative return,
                // so the two directions read the native code differently.
                if (r.status != 0) MException.Throw(gErrIndex, I);
                return r.result;
            }

            set
            {
                {
                    if (SytatorArraySetElement(m_gmsl, I, value) < 0) MException.Throw(gErrIndex, I);
                }
            }
        }

        /// <summary>
        /// Shifts both start positions from the caller's base to zero-based; N is a count and is
        /// not shifted. Example: IndexBase 1, ix_t 3, ix_s 1 reaches native code as 2 and 0.
        /// </summary>
        static public int CopyN(_Array target, int ix_t, _Array source, int ix_s, int N)
        {
            ix_s = ix_s - (int)IndexBase;
            ix_t = ix_t - (int)IndexBase;
            return SytatorArrayCopyN(target.m_gmsl, ix_t, source.m_gmsl, ix_s, N);
        }

        public Complex GetMinMax()
        {
            // The native call packs its answer into a single Complex value.
            return SytatorArrayGetMinMax(m_gmsl);
        }

        static public Complex GetMinMax(_Array a)
        {
            return SytatorArrayGetMinMax(a.m_gmsl);
        }

        static public Complex Sum(_Array a)
        {
            // Only the result field of the native struct is returned; its status field is not read
            // here.
            return SytatorArraySum(a.m_gmsl).result;
        }


        /// <summary>
        /// Rewrites i in place from the g_index_base convention to one-based form. With base 0,
        /// valid i is 0..SizeLimit-1 and gets 1 added (i 4 becomes 5); with base 1, valid i is
        /// 1..SizeLimit and is left unchanged.
        /// </summary>
        internal void ToFortranIndex(ref int i)
        {
            // Any index below the lower bound throws before the base-specific upper check runs.
            if (i < (int)g_index_base)
            {
                MException.Throw(gErrIndex, i); 
            }
            if (g_index_base == 0)
            {
                if (i >= SizeLimit) MException.Throw(gErrIndex, i);
                i = i + 1;
            }
            else
            {
                // With base 1 the upper bound is inclusive, so i equal to SizeLimit is accepted.
                if (i > SizeLimit) MException.Throw(gErrIndex, i);
            }
        }

        public int LBound
        {
            get
            {
                // LBound comes from g_index_base, while Sort and CopyN shift by IndexBase.
                return (int)g_index_base;
            }
        }

        public Complex GetElement(int I)
        {
            // Same check as the indexer getter: a nonzero status throws gErrIndex with the
            // unshifted index.
            RESULT_COMPLEX r = SytatorArrayGetElement(m_gmsl, I);
            if (r.status != 0) MException.Throw(gErrIndex, I);
            return r.result;
        }

        static public Complex GetElement(_Array a, int I)
        {
            RESULT_COMPLEX r = SytatorArrayGetElement(a.m_gmsl, I);
            if (r.status != 0) MException.Throw(gErrIndex, I);
            return r.result;
        }

        public void SetElement(int I, Complex v)
        {
            // A negative native return counts as a rejected index; zero and positive returns are
            // taken as success.
            if (SytatorArraySetElement(m_gmsl, I, v) < 0) MException.Throw(gErrIndex, I);
        }

        static public void SetElement(_Array a, int I, Complex v)
        {
            if (SytatorArraySetElement(a.m_gmsl, I, v) < 0) MException.Throw(gErrIndex, I);
        }

        public double SumAbs()
        {
            // SumAbs, SumSquare and MaxAbs hand back the native double as is, with no status
            // check.
            return SytatorArrayGetAbsSum(m_gmsl);
        }

        static public double SumAbs(_Array a)
        {
            return SytatorArrayGetAbsSum(a.m_gmsl);
        }

        public double SumSquare()
        {
            return SytatorArrayGetSquareSum(m_gmsl);
        }

        static public double SumSquare(_Array a)
        {
            return SytatorArrayGetSquareSum(a.m_gmsl);
        }

        public double MaxAbs()
        {
            return SytatorArrayGetMaxAbs(m_gmsl);
        }

        static public double MaxAbs(_Array a)
        {
            return SytatorArrayGetMaxAbs(a.m_gmsl);
        }

        public void SetConjugated()
        {
            // Conjugates the elements in place on the native side; the return value is ignored.
            SytatorArrayConjugate(m_gmsl);
        }

        static public void SetConjugated(_Array a)
        {
            SytatorArrayConjugate(a.m_gmsl);
        }

        // VectorDouble
        static public _VectorDouble Add(_VectorDouble c, _VectorDouble a, double b)
        {
            // N starts as the source length; if the caller supplies a shorter target, N is cut to
            // its length. Example: a.Count 5 and c.Count 3 give N 3.
            int N = a.Count;
            if (c == null)
            {
                // With no target, a clone of a becomes the result, so a itself is never modified.
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // The kernel works in place on c, which already holds a's values; its return value and
            // gErrVecScal are handed to C.
            C(SytatorArrayAddDD(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorDouble Add(_VectorDouble c, double b, _VectorDouble a)
        {
            // Addition commutes, so the scalar-first form passes a positive N and matches Add(c,
            // a, b).
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayAddDD(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorDouble Sub(_VectorDouble c, _VectorDouble a, double b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArraySubDD(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorDouble Sub(_VectorDouble c, double b, _VectorDouble a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // Passing -N runs the same kernel over N elements but with the scalar on the left,
            // which turns the result into b minus each element. Example: a.Count 3 gives n = -3.
            C(SytatorArraySubDD(c.m_gmsl, b, -N), gErrVecScal);    // 単数(-)は引かれる側を表す
            return c;
        }
        static public _VectorDouble Mul(_VectorDouble c, _VectorDouble a, double b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultDD(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        /// <summary>
        /// Multiplication commutes, so a positive N is passed just as in Mul(c, a, b).
        /// </summary>
        static public _VectorDouble Mul(_VectorDouble c, double b, _VectorDouble a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultDD(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorDouble Div(_VectorDouble c, _VectorDouble a, double b)
        {
            int N = a.Count;
            // b goes to ChDiv before the target is chosen or written, so a rejected divisor leaves
            // c untouched.
            ChDiv(b);
            if (c == null)
            {
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayDivDD(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorDouble Div(_VectorDouble c, double b, _VectorDouble a)
        {
            // With the scalar as dividend the divisors are a's elements, so no ChDiv check on b
            // runs here.
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // Negative N gives b divided by each element, over |N| elements.
            C(SytatorArrayDivDD(c.m_gmsl, b, -N), gErrVecScal);    // 単数(-)は割られる側を表す
            return c;
        }
        // VectorComplex
        static public _VectorComplex Add(_VectorComplex c, _VectorComplex a, Complex b)
        {
            // The Complex overloads follow the same steps as the double ones; only the scalar type
            // and the CC kernels differ.
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayAddCC(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorComplex Add(_VectorComplex c, Complex b, _VectorComplex a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayAddCC(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorComplex Sub(_VectorComplex c, _VectorComplex a, Complex b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArraySubCC(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorComplex Sub(_VectorComplex c, Complex b, _VectorComplex a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArraySubCC(c.m_gmsl, b, -N), gErrVecScal); // 単数(-)は引かれる側を表す
            return c;
        }
        static public _VectorComplex Mul(_VectorComplex c, _VectorComplex a, Complex b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultCC(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorComplex Mul(_VectorComplex c, Complex b, _VectorComplex a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultCC(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorComplex Div(_VectorComplex c, _VectorComplex a, Complex b)
        {
            int N = a.Count;
            // ChDiv gets |Re| + |Im| of b, which is zero only when b is zero. Example: b = 3 - 4i
            // gives 7.
            ChDiv(System.Math.Abs(b.Real) + System.Math.Abs(b.Imaginary));
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayDivCC(c.m_gmsl, b, N), gErrVecScal);
            return c;
        }
        static public _VectorComplex Div(_VectorComplex c, Complex b, _VectorComplex a)
        {
            // As in the double case, dividing a Complex scalar by the elements checks none of them
            // before the kernel runs.
            int N = a.Count;
            if (c == null)
            {
                c = (_VectorComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // Negative N puts b on the dividend side, giving b / a[i] over |N| elements.
            C(SytatorArrayDivCC(c.m_gmsl, b, -N), gErrVecScal);   // 単数(-)は割られる側を表す
            return c;
        }

        // MatrixDouble
        static public _MatrixDouble Add(_MatrixDouble c, _MatrixDouble a, double b)
        {
            // The matrix overloads treat the matrix as a flat run of Count elements and reuse the
            // same array kernels; only the error text changes to gErrMatScal.
            int N = a.Count;
            if (c == null)
            {
                // Cloning keeps the result the same concrete matrix type as a, which the cast
                // relies on.
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayAddDD(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixDouble Add(_MatrixDouble c, double b, _MatrixDouble a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayAddDD(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixDouble Sub(_MatrixDouble c, _MatrixDouble a, double b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArraySubDD(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixDouble Sub(_MatrixDouble c, double b, _MatrixDouble a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // -N makes the matrix elements the subtrahend, giving b minus each element.
            C(SytatorArraySubDD(c.m_gmsl, b, -N), gErrMatScal); // 単数(-)は引かれる側を表す
            return c;
        }
        static public _MatrixDouble Mul(_MatrixDouble c, _MatrixDouble a, double b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultDD(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixDouble Mul(_MatrixDouble c, double b, _MatrixDouble a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultDD(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixDouble Div(_MatrixDouble c, _MatrixDouble a, double b)
        {
            int N = a.Count;
            // The divisor is handed to ChDiv before any target is cloned or copied into.
            ChDiv(b);
            if (c == null)
            {
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayDivDD(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixDouble Div(_MatrixDouble c, double b, _MatrixDouble a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixDouble)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // -N makes b the dividend for every element of the matrix.
            C(SytatorArrayDivDD(c.m_gmsl, b, -N), gErrMatScal); // 単数(-)は割られる側を表す
            return c;
        }
        // MatrixComplex
        static public _MatrixComplex Add(_MatrixComplex c, _MatrixComplex a, Complex b)
        {
            // Complex matrix overloads combine the complex kernels with gErrMatScal, in the same
            // order: choose the target, copy, then apply in place.
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayAddCC(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixComplex Add(_MatrixComplex c, Complex b, _MatrixComplex a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayAddCC(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixComplex Sub(_MatrixComplex c, _MatrixComplex a, Complex b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArraySubCC(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixComplex Sub(_MatrixComplex c, Complex b, _MatrixComplex a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // -N selects b minus each element.
            C(SytatorArraySubCC(c.m_gmsl, b, -N), gErrMatScal); // 単数(-)は引かれる側を表す
            return c;
        }
        static public _MatrixComplex Mul(_MatrixComplex c, _MatrixComplex a, Complex b)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultCC(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixComplex Mul(_MatrixComplex c, Complex b, _MatrixComplex a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayMultCC(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixComplex Div(_MatrixComplex c, _MatrixComplex a, Complex b)
        {
            int N = a.Count;
            // Same |Re| + |Im| divisor value as in the complex vector case, handed to ChDiv before
            // the target is touched.
            ChDiv(System.Math.Abs(b.Real) + System.Math.Abs(b.Imaginary));
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            C(SytatorArrayDivCC(c.m_gmsl, b, N), gErrMatScal);
            return c;
        }
        static public _MatrixComplex Div(_MatrixComplex c, Complex b, _MatrixComplex a)
        {
            int N = a.Count;
            if (c == null)
            {
                c = (_MatrixComplex)a.Clone();
            }
            else
            {
                if (N > c.Count) N = c.Count;
                // copy
                if (a.m_gmsl != c.m_gmsl) SytatorArrayCopy(c.m_gmsl, a.m_gmsl);
            }
            // -N selects b divided by each element.
            C(SytatorArrayDivCC(c.m_gmsl, b, -N), gErrMatScal); // 単数(-)は割られる側を表す
            return c;
        }

        /// <summary>
        /// The explicit 1 makes DOUBLE equal 2 and COMPLEX equal 3. Reordering or inserting members
        /// would break the cast from SytatorArrayType.
        /// </summary>
        public enum ARRAY_TYPE
        {
            INT = 1,
            DOUBLE,
            COMPLEX,
        }
    }
}
