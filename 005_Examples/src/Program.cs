/*
 * Starts the Windows Forms message loop with visual styles enabled, showing FormExamples as the
 * main window.
 */
using System;
using System.Windows.Forms;

namespace Examples
{
  static class Program
  {
    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new FormExamples());
    }
  }
}
