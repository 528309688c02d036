/*
 * Holds the COM-port line states from the last check and a pointer into an 8-byte file in the temp
 * folder that is shared with the switch program. The file is mapped once, when the class is first
 * used; if it is absent, pStatus stays null. ToggleSwitch then does nothing, and only
 * chkUSBSwProcess keeps working.
 */
namespace AnyWirelessConnect
{
    using System.Diagnostics;
    using System.IO;
    using System.IO.MemoryMappedFiles;

    /// <summary>
    /// Module1 の概要の説明
    /// スイッチソフトとの共有領域と、前回のCOMポート状態をもつクラスです。
    /// </summary>
    public static unsafe class Module1
    {
        // USBスイッチのプログラムのプロセス名
        private const string USBSwProcessName = "AnyUSBConnect";

        // 前回のCOMポート状態(OPEN, CD, DSR, DTR, RTS, CTS)
        public static bool fOpen;

        public static bool fCD;

        public static bool fDSR;

        public static bool fDTR;

        public static bool fRTS;

        public static bool fCTS;

        // スイッチソフトが作る共有領域(AnySwitch.dat)のビュー
        private static MemoryMappedViewAccessor mStatusView;

        // 共有領域(int 0:接続状態、int 1:スイッチ)、無ければ null
        public static int* pStatus = MapStatus();

        // 共有領域を一度だけマップする
        private static int* MapStatus()
        {
            // The file is only opened, never created here, so the switch program (or a test) must
            // write it before this class is first touched.
            string path = Path.Combine(Path.GetTempPath(), "AnySwitch.dat");
            if (!File.Exists(path))
            {
                return null;
            }

            MemoryMappedFile mmf = MemoryMappedFile.CreateFromFile(path, FileMode.Open);
            // The view covers 8 bytes, which is two 4-byte ints: index 0 is the connection state
            // and index 1 is the switch bits.
            mStatusView = mmf.CreateViewAccessor(0, 8);
            byte* p = null;
            // The pointer is never released in this class, so it stays valid for as long as the
            // process runs.
            mStatusView.SafeMemoryMappedViewHandle.AcquirePointer(ref p);
            return (int*)p;
        }

        // スイッチの状態をスイッチソフトへ渡す
        public static void ToggleSwitch(int sw_sts)
        {
            if (pStatus != null)
            {
                // Only the low five bits are kept, one per switch; for example, 0x82 & 0x1F = 2.
                pStatus[1] = sw_sts & 0x1F;
            }
        }

        // USBスイッチのプログラムが動いているか
        public static bool chkUSBSwProcess()
        {
            // True when at least one process with exactly this name is running.
            return Process.GetProcessesByName(USBSwProcessName).Length > 0;
        }
    }
}
