/*
 * Runs FMain as the main form on an STA thread, and disposes the form once its message loop ends.
 */
namespace AnyWirelessConnect
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// アプリケーションのエントリ ポイントをもつクラスです。
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            using (FMain fmain = new FMain())
            {
                Application.Run(fmain);
            }
        }
    }
}
