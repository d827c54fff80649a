/*
 * Console printing and assertion helpers for the example tests. The P overloads print a title,
 * then 1-based matrix rows or vector entries, each number formatted with Format and right-aligned
 * by R; complex entries print as (re,im) and a null argument prints " null". Assert and the EQ
 * overloads compare with _Sytator.EQ and, on mismatch, show a message box naming the calling
 * source file and line instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Numerics;
using Sytator;

namespace Examples
{
  public static class T
  {
    /// <summary>
    /// Format and Length are computed from Frac once, during type initialisation, so assigning Frac
    /// later changes neither.
    /// </summary>
    public static int Frac = 3;

    public static string Format = "F" + Frac;

    public static string Lead = "          ";

    /// <summary>
    /// Field width used by R: 3 fraction digits + 4 leaves room for a value such as "-12.345".
    /// </summary>
    public static int Length = Frac + 4;

    public const Double PI = 3.141592653589793;

    public static void P(String st)
    {
      WL("\n" + st);
    }

    public static void P(String title, _Matrix m)
    {
      WL("\n" + title);
      if (m == null)
      {
        WL(" null");
        return;
      }
      // Any matrix that isn't _MatrixDouble is handled as _MatrixComplex; the cast throws for
      // other types.
      if (m is _MatrixDouble)
      {
        _MatrixDouble m2 = (_MatrixDouble)m;
        for (int i = 1; i <= m.RowCount; i++)
        {
          for (int j = 1; j <= m.ColumnCount; j++)
          {
            W(" " + R(m2[i, j].ToString(Format)));
          }
          WL("");
        }
      }
      else
      {
        _MatrixComplex m2 = (_MatrixComplex)m;
        for (int i = 1; i <= m.RowCount; i++)
        {
          for (int j = 1; j <= m.ColumnCount; j++)
          {
            W(" (" + R(m2[i, j].Real.ToString(Format))
              + "," + R(m2[i, j].Imaginary.ToString(Format)) + ")");
          }
          WL("");
        }
      }
    }

    public static void P(String title, _Vector v)
    {
      WL("\n" + title);
      if (v == null)
      {
        WL(" null");
        return;
      }
      if (v is _VectorDouble)
      {
        _VectorDouble v2 = (_VectorDouble)v;
        for (int i = 1; i <= v.Size; i++)
        {
          W(" " + R(v2[i].ToString(Format)));
        }
      }
      else if (v is _VectorComplex)
      {
        _VectorComplex v2 = (_VectorComplex)v;
        for (int i = 1; i <= v.Size; i++)
        {
          W(" (" + R(v2[i].Real.ToString(Format))
            + "," + R(v2[i].Imaginary.ToString(Format)) + ")");
        }
      }
      else
      {
        // The last branch handles the remaining vector type as VectorDenseInt, printed without
        // Format.
        VectorDenseInt v2 = (VectorDenseInt)v;
        for (int i = 1; i <= v.Size; i++)
        {
          W(" " + R(v2[i].ToString()));
        }
      }
      WL("");
    }

    public static void W(string st)
    {
      Console.Write(st);
    }

    public static void WL(string st)
    {
      Console.WriteLine(st);
    }

    public static string R(string st)
    {
      // Right-aligns st in Length+1 columns: for "3.142", p = 10+5−7−1 = 7 and Substring(7) keeps
      // three spaces plus the text; the clamp to Lead.Length−1 keeps one leading space and never
      // cuts a longer string.
      int p = T.Lead.Length + st.Length - T.Length - 1;
      if (p < 0)
        p = 0;
      if (p >= T.Lead.Length)
        p = T.Lead.Length - 1;
      return (T.Lead + st).Substring(p);
    }

    public static string R(double v)
    {
      return T.R(v.ToString(T.Format));
    }

    public static void Assert(bool f)
    {
      if (f)
        return;
      // Frame 1 is Assert's direct caller; file name and line come from debug symbols and are null
      // and 0 without them.
      var sf = new StackFrame(1, true);
      var fileName = sf.GetFileName();
      var line = sf.GetFileLineNumber();
      MessageBox.Show("Assertion failed File: " + fileName + " Line: " + line);
    }

    public static void Assert(bool f, string st)
    {
      if (f)
        return;
      // Frame 2 skips this method and the EQ overload that calls it, so the message names the test
      // line that called EQ.
      var sf = new StackFrame(2, true);
      var fileName = sf.GetFileName();
      var line = sf.GetFileLineNumber();
      MessageBox.Show("Assertion failed(" + st + ")  File: " + fileName + " Line: " + line);
    }

    public static void EQ(Complex c1, Complex c2)
    {
      if (_Sytator.EQ(c1, c2))
        return;
      T.Assert(false, c1.ToString() + "!=" + c2.ToString());
    }

    public static void EQ(Complex c1, Complex c2, double eps)
    {
      if (_Sytator.EQ(c1, c2, eps))
        return;
      T.Assert(false, c1.ToString() + "!=" + c2.ToString());
    }

    public static void EQ(double v1, double v2)
    {
      if (_Sytator.EQ(v1, v2))
        return;
      T.Assert(false, v1.ToString() + "!=" + v2.ToString());
    }

    public static void EQ(double v1, double v2, double eps)
    {
      if (_Sytator.EQ(v1, v2, eps))
        return;
      T.Assert(false, v1.ToString() + "!=" + v2.ToString());
    }

    public static void EQ(_Vector v1, _Vector v2)
    {
      if (_Sytator.EQ(v1, v2))
        return;
      T.Assert(false, v1.ToString() + "!=" + v2.ToString());
    }

    public static void EQ(_Vector v1, _Vector v2, double eps)
    {
      if (_Sytator.EQ(v1, v2, eps))
        return;
      T.Assert(false, v1.ToString() + "!=" + v2.ToString());
    }

    public static void EQ(_Matrix m1, _Matrix m2)
    {
      if (_Sytator.EQ(m1, m2))
        return;
      T.Assert(false, m1.ToString() + "!=" + m2.ToString());
    }

    public static void EQ(_Matrix m1, _Matrix m2, double eps)
    {
      if (_Sytator.EQ(m1, m2, eps))
        return;
      T.Assert(false, m1.ToString() + "!=" + m2.ToString());
    }
  }
}
