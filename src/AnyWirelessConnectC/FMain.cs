namespace AnyWirelessConnect
{
    using System.Drawing;
    using System.IO.Ports;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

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

        private static double mConnectWait = 1000;

        public bool AppRunning;

        public bool AppEndng;

        public bool mLogMode;

        public SerialPort mPort;

        public string mDeviceName;

        public string mPortName;

        public string mFormName;

        public string[] mDeviceArr;

        public string[] mCOMArr;

        private ComboBox mCmbForm;

        public Thread mSerialThread;

        public Thread mSarchBTThread;

        public PictureBox[] vPicBtn;

        public Bitmap BtnOnBmp;

        public Bitmap BtnOffBmp;

        public Bitmap EnableBmp;

        public Bitmap DisableBmp;

        public Bitmap LowBatBmp;

        public Icon EnableIco;

        public Icon DisableIco;

        public string ModDir;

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
            if (disposing)
            {
                try
                {
                    this.OldDispose();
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
        private void OldDispose()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        public delegate void MyBTCmbSts(string strBT);

        public delegate void MyBtnSts([MarshalAs(UnmanagedType.U1)] bool enable);

        public delegate void MyComSts([MarshalAs(UnmanagedType.U1)] bool open1, [MarshalAs(UnmanagedType.U1)] bool cd1, [MarshalAs(UnmanagedType.U1)] bool dsr1, [MarshalAs(UnmanagedType.U1)] bool dtr1, [MarshalAs(UnmanagedType.U1)] bool rts1, [MarshalAs(UnmanagedType.U1)] bool cts1);

        public delegate void MyDelegate(int dat1);

        public delegate void MyEnable([MarshalAs(UnmanagedType.U1)] bool enabled);

        public delegate void MyMsg(string msg);

    }
}
