/*
 * Implements IDFT over a one-dimensional complex array, paired with a DftComplex of the same
 * length that receives the same sample values. ComputeBackward runs the library's backward
 * transform, fills m_dftVal from LasyDFT's direct sum, and CheckValues compares both local arrays
 * with the library's within 1e-5. Both Compute methods return the milliseconds of the library call
 * and of the work after it.
 */
using System;
using System.Windows.Forms;

using Sytator;
using System.Numerics;

namespace Examples
{
  public class TestDFT : IDFT
  {
    System.Numerics.Complex[] m_dataVal;
    System.Numerics.Complex[] m_dftVal;
    double m_ScaleForward;
    double m_ScaleBackward;
    DftComplex m_dft;
    LasyDFT m_ldf;

    public TestDFT(int M)
    {
      int indexBase = (int)_Sytator.IndexBase;
      m_dft = new DftComplex(1, M);
      // LasyDFT reads Dimension through this object, which forwards to m_dft, so m_dft must be
      // created first.
      m_ldf = new LasyDFT(this);
      m_dataVal = new Complex[M];
      m_dftVal = new Complex[M];
      // s flips sign each step; with IndexBase 1 and M = 3 the samples are (1,−0.3), (−2,0.3),
      // (3,−0.3).
      double s = -1;
      for (int m = indexBase; m < M + indexBase; m++)
      {
        s = -s;
        m_dataVal[m - indexBase] = new Complex(s * m, -s * 0.3);
        m_dft.SetDataValue(m_dataVal[m - indexBase], m);
      }
    }

    public Complex GetDataValue(params int[] ix)
    {
      // Only ix[0] is used since the data is one-dimensional; subtracting IndexBase maps it to a
      // 0-based slot.
      return m_dataVal[ix[0] - (int)_Sytator.IndexBase];
    }

    public void SetDataValue(Complex v, params int[] ix)
    {
      m_dataVal[ix[0] - (int)_Sytator.IndexBase] = v;
    }

    public Complex GetDftValue(params int[] ix)
    {
      return m_dftVal[ix[0] - (int)_Sytator.IndexBase];
    }

    public void SetDftValue(Complex v, params int[] ix)
    {
      m_dftVal[ix[0] - (int)_Sytator.IndexBase] = v;
    }

    public Double[] ComputeForward()
    {
      DateTime t00 = System.DateTime.Now;
      m_dft.ComputeForward();
      DateTime t0 = System.DateTime.Now;

      // t1 directly follows t0, so the second timing is near zero.
      DateTime t1 = System.DateTime.Now;
      TimeSpan ts = t0 - t00;
      TimeSpan ts2 = t1 - t0;
      return new double[] { ts.TotalMilliseconds, ts2.TotalMilliseconds };
    }

    public Double[] ComputeBackward()
    {
      int indexBase = (int)_Sytator.IndexBase;
      DateTime t00 = System.DateTime.Now;
      m_dft.ComputeBackward();
      DateTime t0 = System.DateTime.Now;
      for (int i = indexBase; i < m_dftVal.Length + indexBase; i++)
      {
        m_dftVal[i - indexBase] = m_ldf.ValueBackward(i);
      }
      DateTime t1 = System.DateTime.Now;
      TimeSpan ts = t0 - t00;
      TimeSpan ts2 = t1 - t0;
      CheckValues();
      return new double[] { ts.TotalMilliseconds, ts2.TotalMilliseconds };
    }

    public void CheckValues()
    {
      int indexBase = (int)_Sytator.IndexBase;
      for (int i = indexBase; i < m_dataVal.Length + indexBase; i++)
      {
        T.EQ(GetDataValue(i), m_dft.GetDataValue(i), 1e-5);
        T.EQ(GetDftValue(i), m_dft.GetDftValue(i), 1e-5);
      }
    }

    public int[] Dimension
    {
      get
      {
        return m_dft.Dimension;
      }
    }

    public double ScaleForward
    {
      get
      {
        // Zero means not yet read: the scale is fetched lazily from m_dft, so a value set to 0 is
        // fetched again on the next get.
        if (m_ScaleForward == 0)
          m_ScaleForward = m_dft.ScaleForward;
        return m_ScaleForward;
      }

      set
      {
        m_dft.ScaleForward = value;
        m_ScaleForward = value;
      }
    }

    public double ScaleBackward
    {
      get
      {
        if (m_ScaleBackward == 0)
          m_ScaleBackward = m_dft.ScaleBackward;
        return m_ScaleBackward;
      }
      set
      {
        m_dft.ScaleBackward = value;
        m_ScaleBackward = value;
      }
    }
  }
}
