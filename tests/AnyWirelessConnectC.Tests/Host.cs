/*
 * Runs FMain on its own STA thread under Application.Run and blocks until the form is shown. All
 * later access goes through Invoke to that thread. Get reads private fields by reflection, Raise
 * calls protected On… methods, WaitFor polls a condition, and Dispose closes the form and joins
 * the thread. Pty starts a socat pty pair: FMain opens one end as its serial port and the test
 * writes switch bytes to the other.
 */
namespace AnyWirelessConnect.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Program と同じく new FMain() を Application.Run で動かし、テストから操作するためのホストです。
    /// </summary>
    internal sealed class Host : IDisposable
    {
        /// <summary>
        /// Assigned on the UI thread; safe to read only after the constructor has returned.
        /// </summary>
        public FMain Form;

        private Thread mThread;

        public Host(Action<FMain> beforeRun = null)
        {
            // Set from Shown, so by the time the constructor returns the window handle exists and
            // Invoke works.
            ManualResetEvent shown = new ManualResetEvent(false);
            this.mThread = new Thread(() =>
            {
                this.Form = new FMain();
                // Runs on the UI thread before the message loop starts.
                beforeRun?.Invoke(this.Form);
                this.Form.Shown += delegate { shown.Set(); };
                Application.Run(this.Form);
            });
            // WinForms needs an STA thread, and the apartment state must be set before Start.
            this.mThread.SetApartmentState(ApartmentState.STA);
            this.mThread.Start();
            Assert.True(shown.WaitOne(20000), "FMain が表示されない");
        }

        // UIスレッドで実行する
        public T Ui<T>(Func<T> func)
        {
            // Invoke blocks until func has run on the UI thread, then the boxed result is cast.
            return (T)this.Form.Invoke(func);
        }

        // FMain の private なコントロール
        public T Get<T>(string name)
        {
            // Only instance fields declared on FMain; a wrong name makes GetField return null and
            // this line throw.
            return (T)typeof(FMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Form);
        }

        // コントロールのイベントを起こす(OnClick など)。wait が false ならハンドラの終わりを待たずに、その IAsyncResult を返す
        public IAsyncResult Raise(string name, string onEvent, bool wait = true)
        {
            object control = this.Get<object>(name);
            // Finds the protected method, including one inherited from a base control class, that
            // takes only EventArgs.
            MethodInfo method = control.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(EventArgs) }, null);
            Func<object> raise = () => method.Invoke(control, new object[] { EventArgs.Empty });
            if (!wait)
            {
                // BeginInvoke queues the call and returns at once, so the caller can deal with a
                // modal dialog.
                return this.Form.BeginInvoke(raise);
            }
            this.Ui(raise);
            return null;
        }

        // 条件が成り立つまで待つ
        public void WaitFor(Func<bool> cond, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition runs on the UI thread every 100 ms; the test fails once 10 seconds
            // have passed.
            while (!this.Ui(cond))
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, what);
                Thread.Sleep(100);
            }
        }

        // 終了(終了メニューの OK と同じく Close)
        public void Dispose()
        {
            // If the UI thread has already ended, Invoke would fail, so Close is skipped.
            if (this.mThread.IsAlive)
            {
                this.Ui(() =>
                {
                    this.Form.Close();
                    return 0;
                });
            }
            // Closing ends Application.Run, so the thread should finish within 10 seconds.
            Assert.True(this.mThread.Join(10000), "FMain が終わらない");
        }
    }

    /// <summary>
    /// ワイヤレススイッチの Bluetooth シリアルポート(socat の pty の組)です。
    /// </summary>
    internal sealed class Pty : IDisposable
    {
        /// <summary>
        /// The link path FMain opens as its port.
        /// </summary>
        public string Port;

        /// <summary>
        /// The other end, which the test writes switch bytes to.
        /// </summary>
        public string Switch;

        private Process mSocat;

        public Pty(string dir)
        {
            this.Port = Path.Combine(dir, "port");
            this.Switch = Path.Combine(dir, "switch");
            this.Start();
        }

        public void Start()
        {
            // Two raw ptys with echo off, linked back to back and reached through symbolic links
            // at Port and Switch.
            this.mSocat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", this.Port, this.Switch));
            // Waits at most 100 × 50 ms = 5 seconds for the link to appear; if it does not, the
            // wait simply ends.
            for (int i = 0; (i < 100) && !File.Exists(this.Switch); i++)
            {
                Thread.Sleep(50);
            }
        }

        // スイッチを押す(1バイト書く)
        public void Press(byte dat)
        {
            // Each press opens the switch end, writes one byte and closes it again.
            using (FileStream stream = new FileStream(this.Switch, FileMode.Open, FileAccess.Write))
            {
                stream.WriteByte(dat);
            }
        }

        public void Dispose()
        {
            if (!this.mSocat.HasExited)
            {
                this.mSocat.Kill();
            }
            // Also waits after Kill, so the next Start does not overlap the old socat.
            this.mSocat.WaitForExit();
        }
    }
}
