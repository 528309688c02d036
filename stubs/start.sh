#!/usr/bin/env bash
# スタンドイン一式でプログラムを起動します。引数 (/log など) はそのままプログラムへ渡します。
# - ワイヤレススイッチの Bluetooth シリアルポート: socat の pty の組。/tmp/anywireless/port をプログラムが開き、
#   /tmp/anywireless/switch にスイッチのバイトを書きます。
# - WMI: /tmp/anywireless/wmi.txt (環境変数 WMI_INSTANCES、stubs/System.Management が読む)。
# - スイッチソフト: 共有ファイル AnySwitch.dat (8バイト) を一時フォルダに作ります。
set -e
here=$(cd "$(dirname "$0")" && pwd)
run=/tmp/anywireless
mkdir -p "$run"
dotnet build "$here/../src/AnyWirelessConnectC" -nologo -v q

socat pty,raw,echo=0,link=$run/port pty,raw,echo=0,link=$run/switch &
trap 'kill %1 2>/dev/null' EXIT

# ペアリング済みのBTデバイス: ポートのあるもの2つ (1つは開けない COM7)、ポートの無いもの1つ
printf '%s\n' \
  $'Win32_PnPEntity\tName=AnySwitch Wireless\tPNPDeviceID=BTHENUM\\DEV_0016A4000001\\7&1C2B3A4&0&BLUETOOTHDEVICE_0016A4000001' \
  $'Win32_PnPEntity\tName=AnySwitch Spare\tPNPDeviceID=BTHENUM\\DEV_0016A4000002\\7&1C2B3A4&0&BLUETOOTHDEVICE_0016A4000002' \
  $'Win32_PnPEntity\tName=BT Headset\tPNPDeviceID=BTHENUM\\DEV_0016A4000003\\7&1C2B3A4&0&BLUETOOTHDEVICE_0016A4000003' \
  $'Win32_PnPEntity\tName=USB Mouse\tPNPDeviceID=USB\\VID_046D&PID_C077\\5&2B5A1F&0&1' \
  $'Win32_SerialPort\tDeviceID='"$run"$'/port\tPNPDeviceID=BTHENUM\\{00001101-0000-1000-8000-00805F9B34FB}_LOCALMFG&0002\\8&2A1B&0&0016A4000001_C00000000' \
  $'Win32_SerialPort\tDeviceID=COM7\tPNPDeviceID=BTHENUM\\{00001101-0000-1000-8000-00805F9B34FB}_LOCALMFG&0002\\8&2A1B&0&0016A4000002_C00000000' \
  > "$run/wmi.txt"

head -c 8 /dev/zero > "${TMPDIR:-/tmp}/AnySwitch.dat"

LD_PRELOAD=$here/ptyioctl.so WMI_INSTANCES=$run/wmi.txt mono "$here/../src/AnyWirelessConnectC/bin/Debug/net48/AnyWirelessConnect.exe" "$@"
