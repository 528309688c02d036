/*
 * Runs a tray form that reads switch-state bytes from a serial port on a worker thread and shows
 * them on screen. The constructor loads the images and the last device and port names from the
 * current user's registry key. Load then either starts SerialPortProc for the saved port or starts
 * sarchBTProc to list Bluetooth devices that have a serial port. Both worker threads reach the UI
 * only through Invoke or BeginInvoke with the delegates declared at the end. They stop when
 * AppRunning goes false or AppEndng goes true, and closing the form waits for them, closes the
 * port and saves the names back to the registry.
 */
namespace AnyWirelessConnect
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Management;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// FMain の概要の説明
    /// 中心的アプリケーションロジックをもつフォームクラスです。
    /// </summary>
    public partial class FMain : System.Windows.Forms.Form
    {
        // フォーム名称を格納する配列
        private static string[] mFormNameArr = new string[3] 
        { 
          "なんでもSW", "オペナビ",
          "伝の心"
        };     

        /// <summary>
        /// Milliseconds SerialPortProc sleeps after OpenCOM fails to set mPort, before it tries
        /// again.
        /// </summary>
        private static double mConnectWait = 1000;

        // 設定を保存するレジストリキー
        private const string mRegKey = @"Software\AnyWirelessConnect";

        /// <summary>
        /// Loop condition of SerialPortProc; cleared to stop the reader when the selection changes
        /// or the form closes, and set before each new reader thread starts.
        /// </summary>
        public bool AppRunning;

        /// <summary>
        /// Set to true in FMain_FormClosing; when true, SerialPortProc also exits and skips its
        /// BeginInvoke on the way out.
        /// </summary>
        public bool AppEndng;

        /// <summary>
        /// PutLog appends to txt_Log only while this is true.
        /// </summary>
        public bool mLogMode;

        /// <summary>
        /// Null while no port is open; OpenCOM assigns it only after Open succeeds, and CloseCOM or
        /// the end of SerialPortProc sets it back to null.
        /// </summary>
        public SerialPort mPort;

        public string mDeviceName;

        public string mPortName;

        public string mFormName;

        /// <summary>
        /// Created with 256 slots in Load; index n holds the same device as mCOMArr[n] and as combo
        /// box item n.
        /// </summary>
        public string[] mDeviceArr;

        /// <summary>
        /// cmb_BT_SelectionChangeCommitted reads the port name here by the combo box's selected
        /// index.
        /// </summary>
        public string[] mCOMArr;

        private ComboBox mCmbForm;

        public Thread mSerialThread;

        public Thread mSarchBTThread;

        /// <summary>
        /// vPicBtn[i] shows bit i of the status byte in ShowSwitch.
        /// </summary>
        public PictureBox[] vPicBtn;

        public Bitmap BtnOnBmp;

        public Bitmap BtnOffBmp;

        public Bitmap EnableBmp;

        public Bitmap DisableBmp;

        public Bitmap LowBatBmp;

        public Icon EnableIco;

        public Icon DisableIco;

        public string ModDir;

        // Load を呼んだか
        private bool mLoaded;

        public FMain()
        {
            bool ret = false;
            try
            {
                this.InitializeComponent();
                this.Init();
                ret = true;
            }
            finally
            {
                // If InitializeComponent or Init throws, for example on a missing image file, the
                // form is disposed before the exception leaves the constructor.
                if (!ret)
                    base.Dispose(true);
            }
            return;
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // With true, the designer container is freed and then the base form, even if the first
            // step throws; with false only the base runs.
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// コンポーネントを破棄します。
        /// </summary>
        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// 画像・設定・起動引数を読み込みます。
        /// </summary>
        public void Init()
        {
            // Array order matches bits 0 to 4 of the status byte read in SerialPortProc.
            this.vPicBtn = new PictureBox[] { this.pic_Btn1, this.pic_Btn2, this.pic_Btn3, this.pic_Btn4, this.pic_Btn5 };

            // 画像はプログラムのフォルダから読み込む
            this.ModDir = AppDomain.CurrentDomain.BaseDirectory;
            // Each file must exist in the program directory, otherwise the Bitmap constructor
            // throws and the form is disposed.
            this.BtnOnBmp = new Bitmap(Path.Combine(this.ModDir, "BtnOn.bmp"));
            this.BtnOffBmp = new Bitmap(Path.Combine(this.ModDir, "BtnOff.bmp"));
            this.EnableBmp = new Bitmap(Path.Combine(this.ModDir, "Enable.bmp"));
            this.DisableBmp = new Bitmap(Path.Combine(this.ModDir, "Disable.bmp"));
            this.LowBatBmp = new Bitmap(Path.Combine(this.ModDir, "LowBat.bmp"));
            this.EnableIco = new Icon(Path.Combine(this.ModDir, "Enable.ico"));
            this.DisableIco = new Icon(Path.Combine(this.ModDir, "Disable.ico"));

            // 前回のデバイス名とポート名
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(mRegKey))
            {
                // CreateSubKey opens or creates the key, so a first run gets empty strings, which
                // Load treats as no saved port and starts a Bluetooth scan.
                this.mDeviceName = (string)key.GetValue("DeviceName", "");
                this.mPortName = (string)key.GetValue("PortName", "");
            }

            // 起動引数 /log でログを表示する
            this.mLogMode = Array.IndexOf(Environment.GetCommandLineArgs(), "/log") > 0;
            if (this.mLogMode)
            {
                this.txt_Log.Visible = true;
                this.btn_LogClear.Visible = true;
                // Growing the client height to 8 pixels below txt_Log uncovers the log box and
                // clear button, which lie below the designed 289-pixel height.
                this.ClientSize = new Size(this.ClientSize.Width, this.txt_Log.Bottom + 8);
            }
        }

        // Mono はハンドルを作り直すたび(ShowInTaskbar の変更など)に Load を呼ぶため、最初の一度だけ呼ぶ
        protected override void OnLoad(EventArgs e)
        {
            // Keeps FMain_Load, and the threads it starts, to a single run.
            if (!this.mLoaded)
            {
                this.mLoaded = true;
                base.OnLoad(e);
            }
        }

        // Load の中の Hide は効かないため、最初に表示された後に隠す
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.Hide();
        }

        // FMain終了時
        private void FMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // スレッドを止める(スレッドの Invoke を受けながら、最大3秒待つ)
            this.AppEndng = true;
            this.AppRunning = false;
            Thread[] threads = { this.mSerialThread, this.mSarchBTThread };
            // Up to 30 rounds of 100 ms; DoEvents keeps the message loop running so a worker
            // blocked in Invoke can finish and exit.
            for (int loopcnt = 0; (loopcnt < 30) && threads.Any(thd => (thd != null) && thd.IsAlive); loopcnt++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            // Runs after the wait so that its UI updates happen with the reader stopped.
            this.CloseCOM();

            // デバイス名とポート名を保存する
            if (this.chk_PortNotSave.Checked)
            {
                // Empty names make the next start scan for devices instead of reopening a port.
                this.mDeviceName = "";
                this.mPortName = "";
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(mRegKey))
            {
                key.SetValue("DeviceName", this.mDeviceName);
                key.SetValue("PortName", this.mPortName);
            }

            this.ntf_Main.Visible = false;
        }

        // BTデバイス検索(別スレッド)
        public void sarchBTProc()
        {
            try
            {
                // Disables the controls during the scan; the last Invoke of the scan enables them
                // again.
                this.Invoke(new MyBtnSts(this.ShowBtn), false);

                // シリアルポートをもつBluetoothデバイスだけを一覧にする
                int n = 0;
                ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT Name, PNPDeviceID FROM Win32_PnPEntity").Get();
                foreach (ManagementObject mo in moc)
                {
                    object name = mo.GetPropertyValue("Name");
                    object pnpDevId = mo.GetPropertyValue("PNPDeviceID");
                    if ((name == null) || (pnpDevId == null)) continue;

                    // BTHENUM\DEV_<BTアドレス>\...
                    Match match = Regex.Match(pnpDevId.ToString(), @"^BTHENUM\\DEV_([0-9A-F]{12})\\", RegexOptions.IgnoreCase);
                    // Group 1 is the twelve hex digits after DEV_; GetCOMName then looks for a
                    // serial port whose PNP device ID contains them.
                    if (!match.Success) continue;

                    string strCOM = this.GetCOMName(match.Groups[1].Value);
                    // Devices with no matching Win32_SerialPort entry are not listed.
                    if (strCOM == null) continue;

                    this.mDeviceArr[n] = name.ToString();
                    this.mCOMArr[n] = strCOM;
                    n++;
                    // SetBTCMB adds the name and selects it when it equals the saved mDeviceName.
                    this.Invoke(new MyBTCmbSts(this.SetBTCMB), name.ToString());
                }

                this.Invoke(new MyBtnSts(this.ShowBtn), true);
            }
            catch (Exception )
            {
                return;
            }
        }

        // シリアルポート監視(別スレッド)
        public void SerialPortProc()
        {
            while (this.AppRunning && !this.AppEndng)
            {
                if (this.mPort == null)
                {
                    this.OpenCOM();
                    // OpenCOM reports failure by leaving mPort null rather than by throwing.
                    if (this.mPort == null)
                    {
                        Thread.Sleep(TimeSpan.FromMilliseconds(mConnectWait));
                        continue;
                    }
                }
                // ReadByte waits up to the 1000 ms ReadTimeout set in OpenCOM; a timeout is
                // ignored and the loop checks the flags again, so a stop request is seen within
                // about a second.
                try
                {
                    // ShowCOMInv redraws the signal labels only when a line state differs from the
                    // cached one.
                    this.ShowCOMInv();

                    // -1 はストリームの終わり(デバイスが切れた)
                    int sw_sts = this.mPort.ReadByte();
                    if (sw_sts < 0)
                    {
                        // Sends end-of-stream to the general catch, which closes the port so the
                        // next round reopens it.
                        throw new EndOfStreamException();
                    }
                    // A byte of 0x85, for example, lights buttons 1 and 3 (bits 0 and 2) and, with
                    // bit 7 set, shows the low-battery image.
                    this.ShowSwitchInv(sw_sts);
                }
                catch (TimeoutException )
                {
                }
                catch (Exception )
                {
                    // デバイスが切れた
                    this.CloseCOM();
                }
            }

            // 待っているUIスレッドを呼ばずにポートを閉じ、次のShowCOMInvで表示を更新させる
            if (this.mPort != null)
            {
                this.mPort.Close();
                this.mPort = null;

                // 接続の表示は待たずに戻す(終了時は FMain_FormClosing の CloseCOM が戻す)
                if (!this.AppEndng)
                {
                    // BeginInvoke does not wait, so this thread can end even while the UI thread
                    // is waiting for it in cmb_BT_SelectionChangeCommitted.
                    this.BeginInvoke(new MyEnable(this.ShowEnable), false);
                }
            }
            // Resetting the cached open flag makes the next ShowCOMInv see a change and redraw.
            Module1.fOpen = false;
        }

        // メッセージ出力
        public unsafe void ShowMsg(string msg)
        {
            // fixed pins the string so PutLog can read it through a char pointer, and PutLog
            // copies it into a new string.
            fixed (char* pMsg = msg)
            {
                this.PutLog(pMsg);
            }
        }

        /// <summary>
        /// Delegate types used by the worker threads to pass these UI methods to Invoke or
        /// BeginInvoke.
        /// </summary>
        public delegate void MyBTCmbSts(string strBT);

        public delegate void MyBtnSts(bool enable);

        public delegate void MyComSts(bool open1, bool cd1, bool dsr1, bool dtr1, bool rts1, bool cts1);

        public delegate void MySwSts(int sw_sts);

        public delegate void MyEnable(bool enabled);

        public delegate void MyMsg(string msg);

    }
}
