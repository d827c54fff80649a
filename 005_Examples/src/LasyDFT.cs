/*
 * Evaluates single DFT coefficients of an IDFT by the direct sum over every index tuple, scaled by
 * the object's forward or backward factor; TestDFT compares these values with a library transform.
 */
using System;
using System.Windows.Forms;

using Sytator;
using System.Numerics;

namespace Examples
{
  public class LasyDFT
  {
    System.Numerics.Complex iUnit = System.Numerics.Complex.ImaginaryOne;
    int[] N, J;
    public IDFT Dft;

    public LasyDFT(IDFT dft)
    {
      Dft = dft;
      N = dft.Dimension;
      J = new int[N.Length];
    }

    public System.Numerics.Complex ValueForward(params int[] K)
    {
      return (Double)Dft.ScaleForward * DFT(K, true);
    }

    public System.Numerics.Complex ValueBackward(params int[] K)
    {
      return (Double)Dft.ScaleBackward * DFT(K, false);
    }

    /// <summary>
    /// Adds value(J)·exp(∓2πi·Σ(J[i]−base)(K[i]−base)/N[i]) over all J; forward reads data values
    /// with the minus sign, backward reads transformed values with the plus sign.
    /// </summary>
    private System.Numerics.Complex DFT(int[] K, bool foward)
    {
      var acc = new System.Numerics.Complex(0, 0);
      int indexBase = (int)_Sytator.IndexBase;
      for (int i = 0; i < J.Length; i++)
        J[i] = indexBase;
      while (true)
      {
        for (int j = 0; j < N[0]; j++)
        {
          J[0] = j + indexBase;
          if (foward)
            acc += Dft.GetDataValue(J) * Complex.Exp(-ExpPart(J, K));
          else
            acc += Dft.GetDftValue(J) * Complex.Exp(ExpPart(J, K));
        }
        int i2;
        // Odometer carry after sweeping J[0]: with base 0 and N={2,3}, J runs
        // (0,0),(1,0),(0,1)…(1,2); a one-dimensional N stops after one sweep because i2 starts at
        // N.Length.
        for (i2 = 1; i2 < N.Length; i2++)
        {
          if (++J[i2] - indexBase < N[i2])
            break;
          J[i2] = indexBase;
        }
        if (i2 == N.Length)
          break;
      }
      return acc;
    }

    private Complex ExpPart(int[] J, int[] K)
    {
      Double ev = 0;
      Double indexBase = (int)_Sytator.IndexBase;
      for (int i = 0; i < J.Length; i++)
        ev += (J[i] - indexBase) * (K[i] - indexBase) / N[i];
      return 2 * Math.PI * iUnit * ev;
    }
  }

}
