/*
 * Wraps a native data-fitting object that builds a spline through sample points and then evaluates
 * or integrates it. A constructor allocates the native handle from a VectorDenseDouble of x values
 * and either a y vector (one function) or a matrix whose columns are separate functions, then
 * applies a default linear spline. SetSpline can later change the order, type and boundary
 * condition. ComputeAt and Integrate choose a native entry point by argument shape and by function
 * count, and report negative statuses with text from GetStatusString. Dispose frees the handle
 * under a shared lock, and BinSearch is a standalone search over ascending arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytator
{
    public class DataFitting : _Sytator
    {
        /// <summary>
        /// The finalizer runs the same release path as an explicit Dispose, so the native handle is
        /// released even if the caller never disposes.
        /// </summary>
        ~DataFitting()
        {
            Dispose();
        }
        public override void Dispose()
        {
            // The lock is the shared g_lockObj, not a per-instance object, so releases are
            // serialized with any other code that locks it.
            object lockObj = _Sytator.g_lockObj;
            lock (lockObj)
            {
                if (base.m_gmsl != 0)
                {
                    DataFitting.SytatorDfFree(base.m_gmsl);
                }
                // Zeroing the handle makes a second call, such as the finalizer after an explicit
                // Dispose, skip SytatorDfFree instead of freeing the same handle twice.
                base.m_gmsl = 0;
            }
            base.Dispose();
        }
        
        /// <summary>
        /// Maps the spline's Order to the MKL_ORDER numbering by adding one and clamping to 0..4,
        /// and records it in m_MklOrder. For example Order 0 gives 1, which is below 2 and becomes
        /// 0 (STD); Order 1 gives 2 (LINEAR); Order 3 gives 4 (CUBIC); Order 5 gives 6, clamped to
        /// 4.
        /// </summary>
        private DataFitting.MKL_ORDER GetMklOrder(_Spline spline)
        {
            int order = spline.Order + 1;
            if (order < 2)
            {
                order = 0;
            }
            if (order > 4)
            {
                order = 4;
            }
            this.m_MklOrder = (DataFitting.MKL_ORDER)order;
            return this.m_MklOrder;
        }
        public void SetSpline(_Spline spline)
        {
            // Sets m_MklOrder first; the native call at the end reads it along with the fields set
            // by the branches below.
            GetMklOrder(spline);
            if (spline is SplineStepWise)
            {
                SplineStepWise splineStepWise = (SplineStepWise)spline;
                // IncludedEdge is cast straight to SPLINE_TYPE, so its numeric value must match
                // that enum's numbering.
                this.m_SplineType = (DataFitting.SPLINE_TYPE)splineStepWise.IncludedEdge;
                this.m_BoundaryCondition = DataFitting.BOUNDARY_CONDITION.NO_BC;
            }
            else if (spline is SplineLinear)
            {
                // Only the type is reset here; the boundary condition and boundary values keep
                // whatever earlier calls or the constructor set.
                this.m_SplineType = DataFitting.SPLINE_TYPE.DEFAULT;
            }
            else if (spline is SplineQuadratic)
            {
                SplineQuadratic splineQuadratic = (SplineQuadratic)spline;
                this.m_SplineType = DataFitting.SPLINE_TYPE.DEFAULT;
                this.m_BoundaryCondition = DataFitting.BOUNDARY_CONDITION.Q_VAL;
                // Only the first boundary value is set; the second keeps its earlier value and is
                // still passed to the native call.
                this.m_boundaryValues[0] = splineQuadratic.BoundaryValue;
            }
            else if (spline is SplineCubic)
            {
                SplineCubic splineCubic = (SplineCubic)spline;
                this.m_SplineType = (DataFitting.SPLINE_TYPE)splineCubic.SplineType;
                this.m_BoundaryCondition = (DataFitting.BOUNDARY_CONDITION)splineCubic.BoundaryCondition;
                this.m_boundaryValues[0] = splineCubic.LeftBoundaryValue;
                this.m_boundaryValues[1] = splineCubic.RightBoundaryValue;
            }
            // All settings go to the native object in one call; a negative status is reported
            // using the native status text.
            int status = DataFitting.SytatorDfEditSpline(base.m_gmsl, (int)this.m_MklOrder, (int)this.m_SplineType, (int)this.m_BoundaryCondition, this.m_boundaryValues[0], this.m_boundaryValues[1]);
            if (status < 0)
            {
                MException.Throw("ERROR-DataFitting.SetSpline():" + this.GetStatusString(), new object[0]);
            }
        }
        
        public int FunctionCount
        {
            get
            {
                // 1 for the vector constructor, the y matrix column count for the matrix
                // constructor.
                return this.m_ny;
            }
        }
        
        public int DataCount
        {
            get
            {
                return this.m_nx;
            }
        }
        
        public object ComputeAt(double x)
        {
            return this.ComputeAt(x, null);
        }
        public object ComputeAt(double x, object y)
        {
            // With one function the result is a boxed double; with several it is a
            // VectorDenseDouble with one entry per function.
            if (this.m_ny == 1)
            {
                _Sytator.RESULT_DOUBLE result = DataFitting.SytatorDfComputeAt1(base.m_gmsl, x);
                if (result.status < 0)
                {
                    MException.Throw("ERROR-DataFitting.ComputeAt():" + this.GetStatusString(), new object[0]);
                }
                return result.result;
            }
            if (y == null)
            {
                y = new VectorDenseDouble(this.m_ny);
            }
            if (y is VectorDenseDouble)
            {
                // A caller-supplied vector of the wrong length is replaced rather than resized, so
                // callers must use the returned object, not the argument they passed.
                if (((VectorDenseDouble)y).Count != this.m_ny)
                {
                    y = new VectorDenseDouble(this.m_ny);
                }
                int status = DataFitting.SytatorDfComputeAt2(base.m_gmsl, x, ((VectorDenseDouble)y).m_gmsl);
                if (status < 0)
                {
                    MException.Throw("ERROR-DataFitting.ComputeAt():" + this.GetStatusString(), new object[0]);
                }
                return y;
            }
            MException.Throw("第２引数はサイズ {0} 以上の VectorDenseDouble が必要です。", new object[]
            {
                this.m_ny
            });
            return null;
        }
        
        public object ComputeAt(VectorDenseDouble x)
        {
            return this.ComputeAt(x, null);
        }
        /// <summary>
        /// Evaluates at every point in x. With one function the result is a vector of x.Count
        /// values; with several it is a matrix with one row per point and one column per function,
        /// for example 10 points and 3 functions give a 10×3 matrix.
        /// </summary>
        public object ComputeAt(VectorDenseDouble x, object y)
        {
            int status = 0;
            int count = x.Count;
            if (this.m_ny == 1)
            {
                // Any y that is not a VectorDenseDouble, not only null, is replaced by a new
                // vector here.
                if (y == null || !(y is VectorDenseDouble))
                {
                    y = new VectorDenseDouble(count);
                }
                if (y is VectorDenseDouble)
                {
                    if (((VectorDenseDouble)y).Count != count)
                    {
                        y = new VectorDenseDouble(count);
                    }
                    status = DataFitting.SytatorDfComputeAt3(base.m_gmsl, x.m_gmsl, ((VectorDenseDouble)y).m_gmsl);
                    if (status < 0)
                    {
                        MException.Throw("ERROR-DataFitting.ComputeAt():" + this.GetStatusString(), new object[0]);
                    }
                    return y;
                }
                MException.Throw("第２引数はサイズ {0} 以上の VectorDenseDouble が必要です。", new object[]
                {
                    count
                });
            }
            else
            {
                if (y == null)
                {
                    y = new MatrixDenseGeneralDouble(count, this.m_ny);
                }
                if (y is MatrixDenseGeneralDouble)
                {
                    // Both dimensions must match exactly, otherwise a fresh count×m_ny matrix is
                    // used and returned.
                    if (((MatrixDenseGeneralDouble)y).RowCount != count || ((MatrixDenseGeneralDouble)y).ColumnCount != this.m_ny)
                    {
                        y = new MatrixDenseGeneralDouble(count, this.m_ny);
                    }
                    // The same native routine serves both branches; only the handle of the output
                    // object differs.
                    status = DataFitting.SytatorDfComputeAt3(base.m_gmsl, x.m_gmsl, ((MatrixDenseGeneralDouble)y).m_gmsl);
                    if (status < 0)
                    {
                        MException.Throw("ERROR-DataFitting.ComputeAt():" + this.GetStatusString(), new object[0]);
                    }
                    return y;
                }
                MException.Throw("第２引数はサイズ [{0},{1}] の MatrixDenseGeneralDouble が必要です。", new object[]
                {
                    count,
                    this.m_ny
                });
            }
            return null;
        }
        
        public object Integrate(double x1, double x2)
        {
            return this.Integrate(x1, x2, null);
        }
        /// <summary>
        /// Integrates over the single interval from x1 to x2, returning a boxed double for one
        /// function or a vector of m_ny integrals otherwise.
        /// </summary>
        public object Integrate(double x1, double x2, object y)
        {
            if (this.m_ny == 1)
            {
                _Sytator.RESULT_DOUBLE result = DataFitting.SytatorDfIntegrate1(base.m_gmsl, x1, x2);
                if (result.status < 0)
                {
                    MException.Throw("ERROR-DataFitting.Integrate():" + this.GetStatusString(), new object[0]);
                }
                return result.result;
            }
            if (y == null)
            {
                y = new VectorDenseDouble(this.m_ny);
            }
            if (y is VectorDenseDouble)
            {
                if (((VectorDenseDouble)y).Count != this.m_ny)
                {
                    y = new VectorDenseDouble(this.m_ny);
                }
                int status = DataFitting.SytatorDfIntegrate2(base.m_gmsl, x1, x2, ((VectorDenseDouble)y).m_gmsl);
                if (status < 0)
                {
                    MException.Throw("ERROR-DataFitting.Integrate():" + this.GetStatusString(), new object[0]);
                }
                return y;
            }
            MException.Throw("第２引数はサイズ {0} 以上の VectorDenseDouble が必要です。", new object[]
            {
                this.m_ny
            });
            return null;
        }

        
        public object Integrate(VectorDenseDouble x1, VectorDenseDouble x2)
        {
            return this.Integrate(x1, x2, null);
        }
        /// <summary>
        /// Integrates pairwise: interval i runs from x1[i] to x2[i], so both vectors must have the
        /// same length, which also sets the result length or row count.
        /// </summary>
        public object Integrate(VectorDenseDouble x1, VectorDenseDouble x2, object y)
        {
            int status = 0;
            int count = x1.Count;
            if (x1.Count != x2.Count)
            {
                MException.Throw("ERROR-DataFitting.Integrate(): 指定された２つのベクトルのサイズが一致しません。", new object[0]);
            }
            if (this.m_ny == 1)
            {
                if (y == null)
                {
                    y = new VectorDenseDouble(count);
                }
                if (y is VectorDenseDouble)
                {
                    if (((VectorDenseDouble)y).Count != count)
                    {
                        y = new VectorDenseDouble(count);
                    }
                    status = DataFitting.SytatorDfIntegrate3(base.m_gmsl, x1.m_gmsl, x2.m_gmsl, ((VectorDenseDouble)y).m_gmsl);
                    if (status < 0)
                    {
                        MException.Throw("ERROR-DataFitting.Integrate():" + this.GetStatusString(), new object[0]);
                    }
                    return y;
                }
                MException.Throw("第２引数はサイズ {0} 以上の VectorDenseDouble が必要です。", new object[]
                {
                    count
                });
            }
            else
            {
                if (y == null)
                {
                    y = new MatrixDenseGeneralDouble(count, this.m_ny);
                }
                if (y is MatrixDenseGeneralDouble)
                {
                    if (((MatrixDenseGeneralDouble)y).RowCount != count || ((MatrixDenseGeneralDouble)y).ColumnCount != this.m_ny)
                    {
                        y = new MatrixDenseGeneralDouble(count, this.m_ny);
                    }
                    status = DataFitting.SytatorDfIntegrate3(base.m_gmsl, x1.m_gmsl, x2.m_gmsl, ((MatrixDenseGeneralDouble)y).m_gmsl);
                    if (status < 0)
                    {
                        MException.Throw("ERROR-DataFitting.Integrate():" + this.GetStatusString(), new object[0]);
                    }
                    return y;
                }
                MException.Throw("第２引数はサイズ [{0},{1}] の MatrixDenseGeneralDouble が必要です。", new object[]
                {
                    count,
                    this.m_ny
                });
            }
            return null;
        }

        internal string GetStatusString()
        {
            int length = DataFitting.SytatorDfStatusString(base.m_gmsl, this.m_erString);
            // The native call fills m_erString and returns the byte count; only that many bytes
            // are decoded as ASCII, so the count must fit within the 512-byte buffer.
            return System.Text.Encoding.ASCII.GetString(this.m_erString, 0, length);
        }
        
        /// <summary>
        /// Returns the native handle used by every other entry point; the constructors treat 0 as
        /// allocation failure.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfAlloc")]
        internal static extern long SytatorDfAlloc(long x, long y, int hint);
        
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfFree")]
        internal static extern void SytatorDfFree(long p);
        
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfEditSpline")]
        internal static extern int SytatorDfEditSpline(long p, int order, int type, int bc_type, double bv1, double bv2);
        
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfStatusString")]
        internal static extern int SytatorDfStatusString(long p, byte[] sz);
        
        /// <summary>
        /// RESULT_DOUBLE bundles a status and a value so single-point results need no output
        /// object.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfComputeAt1")]
        internal static extern _Sytator.RESULT_DOUBLE SytatorDfComputeAt1(long p, double x);
        
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfComputeAt2")]
        internal static extern int SytatorDfComputeAt2(long p, double x, long y);
        
        /// <summary>
        /// The output handle may belong to either a vector or a matrix, depending on the caller.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfComputeAt3")]
        internal static extern int SytatorDfComputeAt3(long p, long x, long y);
        
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfIntegrate1")]
        internal static extern _Sytator.RESULT_DOUBLE SytatorDfIntegrate1(long p, double x1, double x2);
        
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfIntegrate2")]
        internal static extern int SytatorDfIntegrate2(long p, double x1, double x2, long y);
        
        [DllImport("Sytator.C++.dll", EntryPoint = "SytatorDfIntegrate3")]
        internal static extern int SytatorDfIntegrate3(long p, long x1, long x2, long y);
        
        internal DataFitting.SPLINE_TYPE SplineType
        {
            get
            {
                return this.m_SplineType;
            }
        }
        /// <summary>
        /// Inverse of GetMklOrder: subtracts one from the stored order and clamps at 0, so both STD
        /// (0) and LINEAR (2) map back near the low end (0 and 1).
        /// </summary>
        public int Order
        {
            get
            {
                int order = (int)this.m_MklOrder - 1;
                if (order < 0)
                {
                    order = 0;
                }
                return order;
            }
        }
        public DataFitting.BOUNDARY_CONDITION BoundaryCondition
        {
            get
            {
                return this.m_BoundaryCondition;
            }
        }


        private DataFitting.SPLINE_TYPE m_SplineType;
        /// <summary>
        /// Starts as LINEAR, so a newly constructed object fits a linear spline until SetSpline is
        /// called.
        /// </summary>
        private DataFitting.MKL_ORDER m_MklOrder = DataFitting.MKL_ORDER.LINEAR;
        private DataFitting.BOUNDARY_CONDITION m_BoundaryCondition;
        private int m_nx;
        private int m_ny;
        /// <summary>
        /// Fixed buffer the native side writes status text into.
        /// </summary>
        private byte[] m_erString = new byte[512];
        /// <summary>
        /// Holds the left and right boundary values, in that order, for the native spline call;
        /// both start at 0.
        /// </summary>
        private double[] m_boundaryValues = new double[2];
        /// <summary>
        /// Keep references to the x and y objects passed to the constructor for the lifetime of
        /// this object.
        /// </summary>
        private object m_Obj1;
        private object m_Obj2;
        internal enum APRIORI_INFORMATION
        {
            NO_APRIORI_INFO,
            APRIORI_MOST_LIKELY_CELL
        }
        /// <summary>
        /// Each nonzero member is a distinct power of two, from 1 (NOT_A_KNOT) to 128 (Q_VAL).
        /// </summary>
        public enum BOUNDARY_CONDITION
        {
            NO_BC = 0,
            NOT_A_KNOT = 1,
            FREE_END = 2,
            FIRST_LEFT_DER = 4,
            FIRST_RIGHT_DER = 8,
            SECOND_LEFT_DER = 16,
            SECOND_RIGHT_DER = 32,
            PERIODIC = 64,
            Q_VAL = 128
        }
        internal enum COMUTED
        {
            INTERP = 1,
            CELL
        }
        internal enum FORMAT
        {
            SPLINE
        }
        /// <summary>
        /// Implicit numbering makes NON_UNIFORM_PARTITION 1; the constructors pass 0, which is
        /// NO_HINT.
        /// </summary>
        internal enum HINT
        {
            NO_HINT,
            NON_UNIFORM_PARTITION,
            QUASI_UNIFORM_PARTITION = 2,
            UNIFORM_PARTITION = 4,
            MATRIX_STORAGE_ROWS = 16,
            MATRIX_STORAGE_COLS = 32,
            SORTED_DATA = 64,
            FIRST_COORDINATE = 128
        }
        internal enum INTERNAL_CONDITION
        {
            NO_IC,
            FIRST_DER,
            SECOND_DER = 2,
            Q_KNOT = 8
        }
        internal enum METHOD
        {
            STD,
            PP
        }
        /// <summary>
        /// Values match GetMklOrder's mapping: Order+1 when it lies in 2..4, and 0 otherwise.
        /// </summary>
        internal enum MKL_ORDER
        {
            STD,
            LINEAR = 2,
            QUADRATIC = 3,
            CUBIC = 4
        }
        /// <summary>
        /// Implicit numbering gives AKIMA 5 and CL_STEPWISE_CONST_INTERPOLANT 8.
        /// </summary>
        internal enum SPLINE_TYPE
        {
            DEFAULT,
            NATURAL = 2,
            BESSEL = 4,
            AKIMA,
            CR_STEPWISE_CONST_INTERPOLANT = 7,
            CL_STEPWISE_CONST_INTERPOLANT
        }
        /// <summary>
        /// Searches an ascending x between LBound and UBound inclusive. Returns 0 when some x[ix]
        /// lies within EPS of xt, -1 when xt is below x[LBound] (ix = LBound), and 1 when xt is
        /// above x[UBound] (ix = UBound). Otherwise the result describes the last probe: 1 when
        /// x[ix] is below xt and -1 when it is above. For x = {1,2,3,4} and xt = 2.5, probe ix 1
        /// gives diff -0.5, probe ix 2 gives diff 0.5, and the call returns -1 with ix = 2.
        /// </summary>
        public static int BinSearch(out int ix, double xt, VectorDenseDouble x, int LBound, int UBound)
        {
            int result = 0;
            ix = -1;
            if (xt < x[LBound])
            {
                ix = LBound;
                return -1;
            }
            if (xt <= x[UBound])
            {
                while (UBound >= LBound)
                {
                    ix = (UBound + LBound) / 2;
                    double diff = x[ix] - xt;
                    // The equality test uses the tolerance EPS rather than exact comparison, so
                    // values within EPS of a sample count as hits.
                    if (Math.Abs(diff)<=EPS)
                    {
                        return 0;
                    }
                    if (diff < 0.0)
                    {
                        LBound = ix + 1;
                        result = 1;
                    }
                    else
                    {
                        UBound = ix - 1;
                        result = -1;
                    }
                }
                // ix is still -1 only when the loop never ran, that is when UBound is below
                // LBound.
                if (ix < 0)
                {
                    MException.Throw("Interpolant.BinSearch() の引数 LBound,UBound に誤りがあります。", new object[0]);
                }
                return result;
            }
            ix = UBound;
            return 1;
        }
        
        /// <summary>
        /// Same search as the VectorDenseDouble overload, over a plain double array.
        /// </summary>
        public static int BinSearch(out int ix, double xt, double[] x, int LBound, int UBound)
        {
            int result = 0;
            ix = -1;
            if (xt < x[LBound])
            {
                ix = LBound;
                return -1;
            }
            if (xt <= x[UBound])
            {
                while (UBound >= LBound)
                {
                    ix = (UBound + LBound) / 2;
                    double diff = x[ix] - xt;
                    if (Math.Abs(diff)<=EPS)
                    {
                        return 0;
                    }
                    if (diff < 0.0)
                    {
                        LBound = ix + 1;
                        result = 1;
                    }
                    else
                    {
                        UBound = ix - 1;
                        result = -1;
                    }
                }
                if (ix < 0)
                {
                    MException.Throw("Interpolant.BinSearch() の引数 LBound,UBound に誤りがあります。", new object[0]);
                }
                return result;
            }
            ix = UBound;
            return 1;
        }
        public double BoundaryValue1
        {
            get
            {
                return this.m_boundaryValues[0];
            }
            internal set
            {
                this.m_boundaryValues[0] = value;
            }
        }
        public double BoundaryValue2
        {
            get
            {
                return this.m_boundaryValues[1];
            }
            internal set
            {
                this.m_boundaryValues[1] = value;
            }
        }
        /// <summary>
        /// Requires x and y of equal length. Stores both, allocates the native handle with hint 0,
        /// then applies the default settings: linear order, DEFAULT type, NO_BC and zero boundary
        /// values.
        /// </summary>
        public DataFitting(VectorDenseDouble x, VectorDenseDouble y)
        {
            if (x == null || y == null || x.Count != y.Count)
            {
                MException.Throw("DataFitting() オブジェクト作成の引数が正しくありません。", new object[0]);
            }
            this.m_Obj1 = x;
            this.m_Obj2 = y;
            base.m_type = SYTATOR_TYPE.DATA_FITTING;
            // The native object is built from the handles of the managed vectors, not from copies
            // of their values.
            base.m_gmsl = DataFitting.SytatorDfAlloc(x.m_gmsl, y.m_gmsl, 0);
            if (base.m_gmsl == 0)
            {
                MException.Throw("DataFitting オブジェクトの作成に失敗しました。", new object[0]);
            }
            this.m_nx = x.Count;
            this.m_ny = 1;
            DataFitting.SytatorDfEditSpline(base.m_gmsl, (int)this.m_MklOrder, (int)this.m_SplineType, (int)this.m_BoundaryCondition, this.m_boundaryValues[0], this.m_boundaryValues[1]);
        }
        /// <summary>
        /// Single x vector with a y matrix: each column is a separate function sampled at the x
        /// points, so the row count must equal x.Count and m_ny becomes the column count.
        /// </summary>
        public DataFitting(VectorDenseDouble x, MatrixDenseGeneralDouble y)
        {
            if (x == null || y == null || x.Count != y.RowCount)
            {
                MException.Throw("DataFitting() オブジェクト作成の引数が正しくありません。", new object[0]);
            }
            this.m_Obj1 = x;
            this.m_Obj2 = y;
            base.m_type = SYTATOR_TYPE.DATA_FITTING_N;
            base.m_gmsl = DataFitting.SytatorDfAlloc(x.m_gmsl, y.m_gmsl, 0);
            if (base.m_gmsl == 0)
            {
                MException.Throw("DataFitting オブジェクトの作成に失敗しました。", new object[0]);
            }
            this.m_nx = x.Count;
            this.m_ny = y.ColumnCount;
            DataFitting.SytatorDfEditSpline(base.m_gmsl, (int)this.m_MklOrder, (int)this.m_SplineType, (int)this.m_BoundaryCondition, this.m_boundaryValues[0], this.m_boundaryValues[1]);
        }
    }
}
