/*
 * xUnit tests that start FMain through Host, much as the program itself starts. They supply fake
 * hardware: a WMI instance file named by WMI_INSTANCES, a socat pty pair, and a registry key. They
 * then check controls, the shared status file and the saved settings. The static constructor
 * creates the shared file before Module1 maps it. Each test gets its own temp folder, a cleared
 * registry key and an empty WMI file. Status reads the file from disk, so each check sees what
 * FMain wrote through the mapping.
 */
namespace AnyWirelessConnect.Tests
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// FMain の仕事を、プログラムと同じ起動からたどるテストです。
    /// </summary>
    public class FMainTests : IDisposable
    {
        /// <summary>
        /// Tray tooltip text the tests expect whenever no switch is connected.
        /// </summary>
        private const string NotConnected = "ワイヤレススイッチは接続されていません。";

        /// <summary>
        /// The same path that Module1 maps; tests read values back from it.
        /// </summary>
        private static readonly string StatusPath = Path.Combine(Path.GetTempPath(), "AnySwitch.dat");

        private string mDir;

        /// <summary>
        /// Runs before any test creates a Host, so the file already exists when Module1 first maps
        /// it; otherwise pStatus would be null and every Status check would stay 0.
        /// </summary>
        static FMainTests()
        {
            // スイッチソフトの共有領域(Module1 が最初に使われる前に作る)
            File.WriteAllBytes(StatusPath, new byte[8]);
        }

        public FMainTests()
        {
            // A fresh folder per test, named with a 32-hex-digit GUID ("N" format has no dashes),
            // so port links and copied programs never collide between tests.
            this.mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "awc-" + Guid.NewGuid().ToString("N"))).FullName;
            // Passing false means a missing key is not an error; each test starts with no saved
            // device or port.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\AnyWirelessConnect", false);
            // An empty instance file, so a scan finds nothing unless the test writes its own
            // lines.
            this.Wmi();
        }

        public void Dispose()
        {
            // The recursive delete also removes the pty links and any copied program.
            Directory.Delete(this.mDir, true);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\AnyWirelessConnect", false);
        }

        [Fact]
        public void Start_ComesUpHiddenAndNotConnected()
        {
            using (Host host = new Host())
            {
                // Controls are only checked after the scan thread ends, since the scan fills them.
                host.WaitFor(() => !host.Form.mSarchBTThread.IsAlive, "スキャンが終わらない");
                Assert.False(host.Form.Visible);
                Assert.Equal(NotConnected, host.Get<NotifyIcon>("ntf_Main").Text);
                Assert.NotNull(host.Get<PictureBox>("pictureBox1").Image);
                Assert.Same(host.Get<PictureBox>("pic_Btn5"), host.Form.vPicBtn[4]);
                Assert.NotNull(host.Form.EnableIco);
                // With an empty WMI file, the device list stays empty.
                Assert.Empty(host.Get<ComboBox>("cmb_BT").Items);
            }
        }

        [Fact]
        public void Scan_ListsPairedDevicesWithPortsAndKeepsTheChosenOne()
        {
            // Devices 1 and 2 have serial ports with the same n. Device 3 has none, and the USB
            // entry is not a BTHENUM device. The expected list holds only the first two.
            this.Wmi(Device(1, "AnySwitch Wireless"), Device(2, "AnySwitch Spare"), Device(3, "BT Headset"),
                "Win32_PnPEntity\tName=USB Mouse\tPNPDeviceID=USB\\VID_046D&PID_C077\\5&2B5A1F&0&1",
                SerialPort(1, "/tmp/awc/port"), SerialPort(2, "COM12"));
            using (Host host = new Host())
            {
                ComboBox cmb = host.Get<ComboBox>("cmb_BT");
                host.WaitFor(() => !host.Form.mSarchBTThread.IsAlive, "スキャンが終わらない");
                Assert.Equal(new[] { "AnySwitch Wireless", "AnySwitch Spare" }, host.Ui(() => cmb.Items.Cast<string>().ToArray()));
                // The ports line up with the combo order. The first is a plain file path, which
                // shows the port name is taken as given.
                Assert.Equal(new[] { "/tmp/awc/port", "COM12" }, host.Form.mCOMArr.Take(2));

                // 2つ目を選ぶとそのポートにつなぎ、更新しても選んだままになる
                host.Ui(() => cmb.SelectedIndex = 1);
                // Setting SelectedIndex in code does not fire SelectionChangeCommitted, so the
                // protected handler is called directly.
                host.Raise("cmb_BT", "OnSelectionChangeCommitted");
                Assert.Equal("COM12", host.Form.mPortName);
                host.Raise("btn_Serch", "OnClick");
                // Checking the item count as well as the thread makes sure the refreshed list
                // holds both entries before the selection is compared.
                host.WaitFor(() => !host.Form.mSarchBTThread.IsAlive && (cmb.Items.Count == 2), "更新が終わらない");
                Assert.Equal(1, host.Ui(() => cmb.SelectedIndex));
            }
        }

        [Fact]
        public void Link_SwitchBytesReachLampsAndSwitchSoftware()
        {
            // FMain opens pty.Port, and the test writes switch bytes into the other end.
            using (Pty pty = new Pty(this.mDir))
            {
                // Device 1 leads to the live pty; device 2 leads to COM12, which cannot be opened
                // here.
                this.Wmi(Device(1, "AnySwitch Wireless"), SerialPort(1, pty.Port), Device(2, "AnySwitch Spare"), SerialPort(2, "COM12"));
                using (Host host = new Host())
                {
                    host.WaitFor(() => !host.Form.mSarchBTThread.IsAlive, "スキャンが終わらない");
                    host.Ui(() => host.Get<ComboBox>("cmb_BT").SelectedIndex = 0);
                    host.Raise("cmb_BT", "OnSelectionChangeCommitted");
                    // Chartreuse is the lit lamp colour; the wait also needs the port label to
                    // show the pty path.
                    host.WaitFor(() => (host.Get<Label>("lbl_CTS").BackColor == Color.Chartreuse) && (host.Get<Label>("lbl_COM").Text == pty.Port), "接続が表示されない");
                    Assert.Equal(Color.Chartreuse, host.Get<Label>("lbl_OPEN").BackColor);
                    Assert.Equal("ワイヤレススイッチは接続されています。", host.Get<NotifyIcon>("ntf_Main").Text);
                    // Status 0 set to 1 means connected.
                    Assert.Equal(1, Status(0));

                    // 0x05 has bits 0 and 2 set, which are switches 1 and 3. So status 1 becomes 5
                    // and the lamps read on, off, on, off, off.
                    pty.Press(0x05);
                    host.WaitFor(() => Status(1) == 5, "スイッチ 1, 3 が届かない");
                    Assert.Equal(new[] { true, false, true, false, false }, Lamps(host));

                    // The low five bits of 0x82 give 2, which is switch 2 alone. The test expects
                    // the high bit to show the low-battery image.
                    pty.Press(0x82);
                    host.WaitFor(() => Status(1) == 2, "スイッチ 2 が届かない");
                    Assert.Equal(new[] { false, true, false, false, false }, Lamps(host));
                    Assert.Same(host.Form.LowBatBmp, host.Get<PictureBox>("pic_Battery").Image);

                    // 開けないデバイスに替えると、つながっていない表示に戻る
                    host.Ui(() => host.Get<ComboBox>("cmb_BT").SelectedIndex = 1);
                    host.Raise("cmb_BT", "OnSelectionChangeCommitted");
                    // Choosing a port that cannot be opened must put status 0 back to 0 as well as
                    // the tooltip.
                    host.WaitFor(() => (Status(0) == 0) && (host.Get<NotifyIcon>("ntf_Main").Text == NotConnected), "切り替えても接続の表示が残る");
                }
            }
        }

        [Fact]
        public void LostDevice_GoesBackToNotConnectedAndReconnects()
        {
            using (Pty pty = new Pty(this.mDir))
            {
                // Saved settings make FMain connect to this port at startup.
                Save("AnySwitch Wireless", pty.Port);
                using (Host host = new Host())
                {
                    Label open = host.Get<Label>("lbl_OPEN");
                    host.WaitFor(() => (Status(0) == 1) && (open.BackColor == Color.Chartreuse), "接続しない");

                    // 切れてもスイッチは押されない
                    int sw = Status(1);
                    // Stopping socat removes the pty that the form has open.
                    pty.Dispose();
                    host.WaitFor(() => (Status(0) == 0) && (open.BackColor == Color.WhiteSmoke), "切断が表示されない");
                    Assert.Equal(NotConnected, host.Get<NotifyIcon>("ntf_Main").Text);
                    Assert.Equal(sw, Status(1));

                    // socat restarts with the same link names, so FMain can reopen the same path.
                    pty.Start();
                    host.WaitFor(() => (Status(0) == 1) && (open.BackColor == Color.Chartreuse), "つなぎ直さない");
                }
            }
        }

        [Fact]
        public void NotConnected_KeepsStatusWhileTheUSBSwitchProgramRuns()
        {
            // A copy of sleep named AnyUSBConnect, so that Module1.chkUSBSwProcess finds a process
            // by that name.
            string usb = Path.Combine(this.mDir, "AnyUSBConnect");
            File.Copy("/bin/sleep", usb);
            using (Process proc = Process.Start(usb, "30"))
            using (Host host = new Host())
            {
                host.Ui(() =>
                {
                    // While that process runs, the test expects ShowEnable(false) to leave status
                    // 0 at 1.
                    host.Form.ShowEnable(true);
                    host.Form.ShowEnable(false);
                    return 0;
                });
                Assert.Equal(1, Status(0));

                // Kill and wait, so the process is gone before GetProcessesByName runs again.
                proc.Kill();
                proc.WaitForExit();
                host.Ui(() =>
                {
                    host.Form.ShowEnable(false);
                    return 0;
                });
                Assert.Equal(0, Status(0));
            }
        }

        [Fact]
        public void TrayMenu_VersionTestAndBalloon()
        {
            using (Host host = new Host())
            {
                // バージョン情報
                IAsyncResult dialog = host.Raise("mnu_Version", "OnClick", false);
                host.WaitFor(() => Application.OpenForms.OfType<FVersion>().Any(), "バージョン情報が開かない");
                FVersion version = host.Ui(() => Application.OpenForms.OfType<FVersion>().First());
                string[] texts = host.Ui(() => version.Controls.Cast<Control>().Select(c => c.Text).ToArray());
                Assert.Contains("なんでもワイヤレス接続ユーティリティ", texts);
                // The designer leaves lbl_Version empty; the test expects it filled with this
                // text.
                Assert.Contains("バージョン 1.0.0", texts);
                host.Ui(() =>
                {
                    // AcceptButton is btn_OK, whose DialogResult.OK closes the dialog and lets the
                    // handler return.
                    version.AcceptButton.PerformClick();
                    return 0;
                });
                host.WaitFor(() => dialog.IsCompleted, "バージョン情報が閉じない");

                // 動作テストでウインドウを出し、OK で隠す
                host.Raise("mnu_Test", "OnClick");
                // Test mode must show the window and all five lamp images.
                Assert.True(host.Ui(() => host.Form.Visible && host.Form.vPicBtn.All(p => p.Visible)));
                host.Raise("btn_OK", "OnClick");
                Assert.False(host.Ui(() => host.Form.Visible));

                // バルーン非表示
                host.Raise("mnu_NotBalloon", "OnClick");
                Assert.True(host.Ui(() => host.Get<ToolStripMenuItem>("mnu_NotBalloon").Checked));
            }
        }

        [Fact]
        public void LogMode_ShowsMessagesAndLogClearEmptiesIt()
        {
            string missing = Path.Combine(this.mDir, "missing");
            // A port path that does not exist, so the open at startup fails and writes to the log.
            Save("AnySwitch Wireless", missing);
            // mLogMode is set before Application.Run, so logging is on from the start.
            using (Host host = new Host(f => f.mLogMode = true))
            {
                TextBox log = host.Get<TextBox>("txt_Log");
                host.WaitFor(() => log.Text.Contains(missing + "をオープンできません。"), "ログに出ない");
                // The clear and the read happen in one UI call, so nothing can be logged between
                // them.
                Assert.Equal("", host.Ui(() =>
                {
                    host.Raise("btn_LogClear", "OnClick");
                    return log.Text;
                }));
            }
        }

        [Fact]
        public void Exit_StopsAndSavesTheDeviceForTheNextStart()
        {
            using (Pty pty = new Pty(this.mDir))
            {
                this.Wmi(Device(1, "AnySwitch Wireless"), SerialPort(1, pty.Port));
                // Not in a using block, because the shutdown state is checked after Dispose.
                Host host = new Host();
                host.WaitFor(() => !host.Form.mSarchBTThread.IsAlive, "スキャンが終わらない");
                host.Ui(() => host.Get<ComboBox>("cmb_BT").SelectedIndex = 0);
                host.Raise("cmb_BT", "OnSelectionChangeCommitted");
                host.WaitFor(() => Status(0) == 1, "接続しない");
                // Closes the form like the exit menu does, then joins the UI thread.
                host.Dispose();
                // After closing, the serial thread has ended, the port is released, the tray icon
                // is hidden and status 0 is back to 0.
                Assert.False(host.Form.mSerialThread.IsAlive);
                Assert.Null(host.Form.mPort);
                Assert.False(host.Get<NotifyIcon>("ntf_Main").Visible);
                Assert.Equal(0, Status(0));

                // 次の起動はスキャンせずにつなぐ。ポート番号を保存しないと、その次はスキャンする
                using (Host next = new Host())
                {
                    next.WaitFor(() => Status(0) == 1, "保存したポートにつながない");
                    // A null scan thread shows that the saved device and port were used without
                    // scanning.
                    Assert.Null(next.Form.mSarchBTThread);
                    Assert.Equal(new[] { "AnySwitch Wireless" }, next.Ui(() => next.Get<ComboBox>("cmb_BT").Items.Cast<string>().ToArray()));
                    // With this box checked, closing this instance saves no port, so the third
                    // start has to scan.
                    next.Ui(() => next.Get<CheckBox>("chk_PortNotSave").Checked = true);
                }
                using (Host third = new Host())
                {
                    Assert.NotNull(third.Form.mSarchBTThread);
                    Assert.Equal("", third.Form.mPortName);
                }
            }
        }

        // 共有領域の int (0:接続状態、1:スイッチ)
        private static int Status(int index)
        {
            // Index 1 reads bytes 4 to 7. BitConverter and Module1's int pointer both use the
            // machine's byte order.
            return BitConverter.ToInt32(File.ReadAllBytes(StatusPath), 4 * index);
        }

        // 点いているスイッチのランプ
        private static bool[] Lamps(Host host)
        {
            // A lamp counts as on only when its image is the very BtnOnBmp object (reference
            // equality).
            return host.Ui(() => host.Form.vPicBtn.Select(p => p.Image == host.Form.BtnOnBmp).ToArray());
        }

        // 前回終了時に保存された設定
        private static void Save(string device, string port)
        {
            // CreateSubKey opens the key or creates it; these two values are the settings FMain
            // saves on exit.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\AnyWirelessConnect"))
            {
                key.SetValue("DeviceName", device);
                key.SetValue("PortName", port);
            }
        }

        // WMI のインスタンスファイル
        private void Wmi(params string[] lines)
        {
            // Each line is one instance: a class name, then tab-separated Property=Value pairs.
            // The variable applies to the whole process, so it must be set before a Host starts.
            string file = Path.Combine(this.mDir, "wmi.txt");
            File.WriteAllLines(file, lines);
            Environment.SetEnvironmentVariable("WMI_INSTANCES", file);
        }

        private static string Device(int n, string name)
        {
            // The same n appears at the end of the device address here (upper case) and in
            // SerialPort (lower case); tests pair a device with its port by giving both the same
            // n.
            return string.Format("Win32_PnPEntity\tName={0}\tPNPDeviceID=BTHENUM\\DEV_0016A400000{1}\\7&1C2B3A4&0&BLUETOOTHDEVICE_0016A400000{1}", name, n);
        }

        private static string SerialPort(int n, string deviceId)
        {
            // Doubled braces are literal braces in string.Format, so the GUID keeps its braces.
            return string.Format("Win32_SerialPort\tDeviceID={0}\tPNPDeviceID=BTHENUM\\{{00001101-0000-1000-8000-00805F9B34FB}}_LOCALMFG&0002\\8&2A1B&0&0016a400000{1}_C00000000", deviceId, n);
        }
    }
}
