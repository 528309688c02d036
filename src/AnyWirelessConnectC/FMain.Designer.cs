namespace AnyWirelessConnect
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO.Ports;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    public partial class FMain
    {
        public string GetCOMName(string strPNPDevice)
        {
            // Win32_SerialPortクラスから全てのCOMポートを取得する
            ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT DeviceID, PNPDeviceID FROM Win32_SerialPort").Get();

            // 上記クエリで取得したCOMポートの数
            int n = 0;

            // 上記クエリで取得したIDを格納する配列
            string[] sDeviceIdArr = new string[256];
            string[] sPNPDevIdArr = new string[256];

            // COMポートの一覧を配列に格納
            foreach (ManagementObject mo in moc)
            {
                object DeviceId = mo.GetPropertyValue("DeviceID");
                object PNPDevId = mo.GetPropertyValue("PNPDeviceID");
                if (DeviceId == null) continue;

                sDeviceIdArr[n] = DeviceId.ToString();
                sPNPDevIdArr[n] = PNPDevId.ToString();
                n++;
            }

            for (int i = 0; i < n; i++)
            {
                if (sPNPDevIdArr[i].LastIndexOf(strPNPDevice, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    string strDeviceId = sDeviceIdArr[i];
                    string strCOM = "COM";
                    if (strDeviceId.LastIndexOf(strCOM) >= 0)
                    {
                        // Device IDに含まれる数値のみを"COM"の後に付加
                        for (int i2 = 0; i2 < strDeviceId.Length; i2++)
                        {
                            if ('0' <= strDeviceId[i2] && strDeviceId[i2] <= '9')
                            {
                                strCOM += strDeviceId[i2];
                            }
                        }
                    }
                    else
                    {
                        strCOM = strDeviceId;
                    }
                    return strCOM;
                }
            }
            return null;
        }
        #region Windows フォーム デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FMain));
            this.ntf_Main = new System.Windows.Forms.NotifyIcon(this.components);
            this.cms_Main = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnu_Version = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Test = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_NotBalloon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_OK = new System.Windows.Forms.Button();
            this.pic_Btn1 = new System.Windows.Forms.PictureBox();
            this.pic_Btn2 = new System.Windows.Forms.PictureBox();
            this.pic_Btn3 = new System.Windows.Forms.PictureBox();
            this.pic_Btn4 = new System.Windows.Forms.PictureBox();
            this.pic_Btn5 = new System.Windows.Forms.PictureBox();
            this.pic_Enable = new System.Windows.Forms.PictureBox();
            this.pic_Battery = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_OPEN = new System.Windows.Forms.Label();
            this.lbl_CD = new System.Windows.Forms.Label();
            this.lbl_DSR = new System.Windows.Forms.Label();
            this.lbl_DTR = new System.Windows.Forms.Label();
            this.lbl_RTS = new System.Windows.Forms.Label();
            this.lbl_CTS = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_Serch = new System.Windows.Forms.Button();
            this.lbl_Name = new System.Windows.Forms.Label();
            this.cmb_BT = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txt_Sarch = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lbl_COM = new System.Windows.Forms.Label();
            this.chk_PortNotSave = new System.Windows.Forms.CheckBox();
            this.txt_Log = new System.Windows.Forms.TextBox();
            this.btn_LogClear = new System.Windows.Forms.Button();
            this.cms_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Enable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Battery)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // ntf_Main
            // 
            this.ntf_Main.ContextMenuStrip = this.cms_Main;
            this.ntf_Main.Icon = ((System.Drawing.Icon)(resources.GetObject("ntf_Main.Icon")));
            this.ntf_Main.Text = "ワイヤレススイッチは接続されていません。";
            this.ntf_Main.Visible = true;
            // 
            // cms_Main
            // 
            this.cms_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_Version,
            this.mnu_Help,
            this.mnu_Test,
            this.mnu_NotBalloon,
            this.mnu_Exit});
            this.cms_Main.Name = "cms_Main";
            this.cms_Main.Size = new System.Drawing.Size(179, 114);
            // 
            // mnu_Version
            // 
            this.mnu_Version.Name = "mnu_Version";
            this.mnu_Version.Size = new System.Drawing.Size(178, 22);
            this.mnu_Version.Text = "バージョン情報(&A)";
            this.mnu_Version.Click += new System.EventHandler(this.mnu_Version_Click);
            // 
            // mnu_Help
            // 
            this.mnu_Help.Name = "mnu_Help";
            this.mnu_Help.Size = new System.Drawing.Size(178, 22);
            this.mnu_Help.Text = "ヘルプ(&H)";
            this.mnu_Help.Click += new System.EventHandler(this.mnu_Help_Click);
            // 
            // mnu_Test
            // 
            this.mnu_Test.Name = "mnu_Test";
            this.mnu_Test.Size = new System.Drawing.Size(178, 22);
            this.mnu_Test.Text = "動作テスト(&T)";
            this.mnu_Test.Click += new System.EventHandler(this.mnu_Test_Click);
            // 
            // mnu_NotBalloon
            // 
            this.mnu_NotBalloon.Name = "mnu_NotBalloon";
            this.mnu_NotBalloon.Size = new System.Drawing.Size(178, 22);
            this.mnu_NotBalloon.Text = "バルーン非表示(&B)";
            this.mnu_NotBalloon.Click += new System.EventHandler(this.mnu_NotBalloon_Click);
            // 
            // mnu_Exit
            // 
            this.mnu_Exit.Name = "mnu_Exit";
            this.mnu_Exit.Size = new System.Drawing.Size(178, 22);
            this.mnu_Exit.Text = "終了(&X)";
            this.mnu_Exit.Click += new System.EventHandler(this.mnu_Exit_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(85, 173);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 32);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.Text = "&OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // pic_Btn1
            // 
            this.pic_Btn1.Image = ((System.Drawing.Image)(resources.GetObject("pic_Btn1.Image")));
            this.pic_Btn1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pic_Btn1.InitialImage")));
            this.pic_Btn1.Location = new System.Drawing.Point(28, 143);
            this.pic_Btn1.Name = "pic_Btn1";
            this.pic_Btn1.Size = new System.Drawing.Size(20, 20);
            this.pic_Btn1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Btn1.TabIndex = 2;
            this.pic_Btn1.TabStop = false;
            // 
            // pic_Btn2
            // 
            this.pic_Btn2.Image = ((System.Drawing.Image)(resources.GetObject("pic_Btn2.Image")));
            this.pic_Btn2.Location = new System.Drawing.Point(68, 143);
            this.pic_Btn2.Name = "pic_Btn2";
            this.pic_Btn2.Size = new System.Drawing.Size(20, 20);
            this.pic_Btn2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Btn2.TabIndex = 3;
            this.pic_Btn2.TabStop = false;
            // 
            // pic_Btn3
            // 
            this.pic_Btn3.Image = ((System.Drawing.Image)(resources.GetObject("pic_Btn3.Image")));
            this.pic_Btn3.Location = new System.Drawing.Point(108, 143);
            this.pic_Btn3.Name = "pic_Btn3";
            this.pic_Btn3.Size = new System.Drawing.Size(20, 20);
            this.pic_Btn3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Btn3.TabIndex = 4;
            this.pic_Btn3.TabStop = false;
            // 
            // pic_Btn4
            // 
            this.pic_Btn4.Image = ((System.Drawing.Image)(resources.GetObject("pic_Btn4.Image")));
            this.pic_Btn4.Location = new System.Drawing.Point(148, 143);
            this.pic_Btn4.Name = "pic_Btn4";
            this.pic_Btn4.Size = new System.Drawing.Size(20, 20);
            this.pic_Btn4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Btn4.TabIndex = 5;
            this.pic_Btn4.TabStop = false;
            // 
            // pic_Btn5
            // 
            this.pic_Btn5.Image = ((System.Drawing.Image)(resources.GetObject("pic_Btn5.Image")));
            this.pic_Btn5.Location = new System.Drawing.Point(188, 143);
            this.pic_Btn5.Name = "pic_Btn5";
            this.pic_Btn5.Size = new System.Drawing.Size(20, 20);
            this.pic_Btn5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Btn5.TabIndex = 6;
            this.pic_Btn5.TabStop = false;
            // 
            // pic_Enable
            // 
            this.pic_Enable.Image = ((System.Drawing.Image)(resources.GetObject("pic_Enable.Image")));
            this.pic_Enable.Location = new System.Drawing.Point(224, 45);
            this.pic_Enable.Name = "pic_Enable";
            this.pic_Enable.Size = new System.Drawing.Size(10, 10);
            this.pic_Enable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Enable.TabIndex = 7;
            this.pic_Enable.TabStop = false;
            // 
            // pic_Battery
            // 
            this.pic_Battery.Image = ((System.Drawing.Image)(resources.GetObject("pic_Battery.Image")));
            this.pic_Battery.Location = new System.Drawing.Point(224, 72);
            this.pic_Battery.Name = "pic_Battery";
            this.pic_Battery.Size = new System.Drawing.Size(10, 10);
            this.pic_Battery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Battery.TabIndex = 11;
            this.pic_Battery.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(189, 69);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 14);
            this.label1.TabIndex = 12;
            this.label1.Text = "電池";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_OPEN
            // 
            this.lbl_OPEN.AutoSize = true;
            this.lbl_OPEN.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_OPEN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_OPEN.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_OPEN.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_OPEN.Location = new System.Drawing.Point(13, 265);
            this.lbl_OPEN.Name = "lbl_OPEN";
            this.lbl_OPEN.Size = new System.Drawing.Size(41, 14);
            this.lbl_OPEN.TabIndex = 14;
            this.lbl_OPEN.Text = "OPEN";
            // 
            // lbl_CD
            // 
            this.lbl_CD.AutoSize = true;
            this.lbl_CD.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_CD.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_CD.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_CD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_CD.Location = new System.Drawing.Point(61, 265);
            this.lbl_CD.Name = "lbl_CD";
            this.lbl_CD.Size = new System.Drawing.Size(25, 14);
            this.lbl_CD.TabIndex = 15;
            this.lbl_CD.Text = "CD";
            // 
            // lbl_DSR
            // 
            this.lbl_DSR.AutoSize = true;
            this.lbl_DSR.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_DSR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_DSR.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_DSR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_DSR.Location = new System.Drawing.Point(95, 265);
            this.lbl_DSR.Name = "lbl_DSR";
            this.lbl_DSR.Size = new System.Drawing.Size(33, 14);
            this.lbl_DSR.TabIndex = 16;
            this.lbl_DSR.Text = "DSR";
            // 
            // lbl_DTR
            // 
            this.lbl_DTR.AutoSize = true;
            this.lbl_DTR.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_DTR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_DTR.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_DTR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_DTR.Location = new System.Drawing.Point(136, 265);
            this.lbl_DTR.Name = "lbl_DTR";
            this.lbl_DTR.Size = new System.Drawing.Size(33, 14);
            this.lbl_DTR.TabIndex = 17;
            this.lbl_DTR.Text = "DTR";
            // 
            // lbl_RTS
            // 
            this.lbl_RTS.AutoSize = true;
            this.lbl_RTS.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_RTS.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_RTS.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_RTS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_RTS.Location = new System.Drawing.Point(177, 265);
            this.lbl_RTS.Name = "lbl_RTS";
            this.lbl_RTS.Size = new System.Drawing.Size(32, 14);
            this.lbl_RTS.TabIndex = 18;
            this.lbl_RTS.Text = "RTS";
            // 
            // lbl_CTS
            // 
            this.lbl_CTS.AutoSize = true;
            this.lbl_CTS.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_CTS.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_CTS.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_CTS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_CTS.Location = new System.Drawing.Point(217, 265);
            this.lbl_CTS.Name = "lbl_CTS";
            this.lbl_CTS.Size = new System.Drawing.Size(32, 14);
            this.lbl_CTS.TabIndex = 19;
            this.lbl_CTS.Text = "CTS";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(6, 87);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(230, 18);
            this.label2.TabIndex = 20;
            this.label2.Text = "なんでもワイヤレス接続ユーティリティ";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.White;
            this.groupBox1.Controls.Add(this.btn_Serch);
            this.groupBox1.Controls.Add(this.lbl_Name);
            this.groupBox1.Controls.Add(this.pic_Btn2);
            this.groupBox1.Controls.Add(this.pic_Btn1);
            this.groupBox1.Controls.Add(this.cmb_BT);
            this.groupBox1.Controls.Add(this.pic_Enable);
            this.groupBox1.Controls.Add(this.pic_Battery);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.pic_Btn3);
            this.groupBox1.Controls.Add(this.pic_Btn4);
            this.groupBox1.Controls.Add(this.pic_Btn5);
            this.groupBox1.Controls.Add(this.btn_OK);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txt_Sarch);
            this.groupBox1.Location = new System.Drawing.Point(8, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(241, 211);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            // 
            // btn_Serch
            // 
            this.btn_Serch.Location = new System.Drawing.Point(53, 13);
            this.btn_Serch.Name = "btn_Serch";
            this.btn_Serch.Size = new System.Drawing.Size(75, 23);
            this.btn_Serch.TabIndex = 32;
            this.btn_Serch.Text = "更新(&R)";
            this.btn_Serch.UseVisualStyleBackColor = true;
            this.btn_Serch.Click += new System.EventHandler(this.btn_Serch_Click);
            // 
            // lbl_Name
            // 
            this.lbl_Name.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_Name.ForeColor = System.Drawing.Color.SteelBlue;
            this.lbl_Name.Location = new System.Drawing.Point(5, 105);
            this.lbl_Name.Name = "lbl_Name";
            this.lbl_Name.Size = new System.Drawing.Size(230, 18);
            this.lbl_Name.TabIndex = 27;
            this.lbl_Name.Text = "（なんでもスイッチ用）";
            this.lbl_Name.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmb_BT
            // 
            this.cmb_BT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_BT.FormattingEnabled = true;
            this.cmb_BT.Location = new System.Drawing.Point(53, 40);
            this.cmb_BT.Name = "cmb_BT";
            this.cmb_BT.Size = new System.Drawing.Size(165, 20);
            this.cmb_BT.TabIndex = 0;
            this.cmb_BT.SelectionChangeCommitted += new System.EventHandler(this.cmb_BT_SelectionChangeCommitted);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label7.Location = new System.Drawing.Point(192, 125);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(15, 13);
            this.label7.TabIndex = 26;
            this.label7.Text = "5";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.Location = new System.Drawing.Point(152, 125);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 13);
            this.label6.TabIndex = 25;
            this.label6.Text = "4";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new System.Drawing.Point(112, 125);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(15, 13);
            this.label5.TabIndex = 24;
            this.label5.Text = "3";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(72, 124);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 13);
            this.label4.TabIndex = 23;
            this.label4.Text = "2";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(32, 125);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(15, 13);
            this.label3.TabIndex = 22;
            this.label3.Text = "1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 13);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 39);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            // 
            // txt_Sarch
            // 
            this.txt_Sarch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_Sarch.Location = new System.Drawing.Point(53, 15);
            this.txt_Sarch.Name = "txt_Sarch";
            this.txt_Sarch.ReadOnly = true;
            this.txt_Sarch.Size = new System.Drawing.Size(181, 12);
            this.txt_Sarch.TabIndex = 33;
            this.txt_Sarch.Text = "更新中です。しばらくお待ちください。";
            this.txt_Sarch.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label9.Location = new System.Drawing.Point(70, 245);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(69, 12);
            this.label9.TabIndex = 30;
            this.label9.Text = "通信ポート：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label8.Location = new System.Drawing.Point(11, 245);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(57, 12);
            this.label8.TabIndex = 28;
            this.label8.Text = "通信状況";
            // 
            // lbl_COM
            // 
            this.lbl_COM.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_COM.Location = new System.Drawing.Point(138, 245);
            this.lbl_COM.Name = "lbl_COM";
            this.lbl_COM.Size = new System.Drawing.Size(69, 12);
            this.lbl_COM.TabIndex = 31;
            // 
            // chk_PortNotSave
            // 
            this.chk_PortNotSave.AutoSize = true;
            this.chk_PortNotSave.Location = new System.Drawing.Point(72, 224);
            this.chk_PortNotSave.Name = "chk_PortNotSave";
            this.chk_PortNotSave.Size = new System.Drawing.Size(153, 16);
            this.chk_PortNotSave.TabIndex = 33;
            this.chk_PortNotSave.Text = "ポート番号を保存しない(&P)";
            this.chk_PortNotSave.UseVisualStyleBackColor = true;
            // 
            // txt_Log
            // 
            this.txt_Log.Location = new System.Drawing.Point(8, 333);
            this.txt_Log.Multiline = true;
            this.txt_Log.Name = "txt_Log";
            this.txt_Log.ReadOnly = true;
            this.txt_Log.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_Log.Size = new System.Drawing.Size(241, 269);
            this.txt_Log.TabIndex = 34;
            this.txt_Log.Visible = false;
            // 
            // btn_LogClear
            // 
            this.btn_LogClear.Location = new System.Drawing.Point(177, 296);
            this.btn_LogClear.Name = "btn_LogClear";
            this.btn_LogClear.Size = new System.Drawing.Size(72, 31);
            this.btn_LogClear.TabIndex = 35;
            this.btn_LogClear.Text = "ログクリア(&C)";
            this.btn_LogClear.UseVisualStyleBackColor = true;
            this.btn_LogClear.Visible = false;
            this.btn_LogClear.Click += new System.EventHandler(this.btn_LogClear_Click);
            // 
            // FMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(256, 289);
            this.ControlBox = false;
            this.Controls.Add(this.btn_LogClear);
            this.Controls.Add(this.txt_Log);
            this.Controls.Add(this.chk_PortNotSave);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lbl_COM);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lbl_CTS);
            this.Controls.Add(this.lbl_OPEN);
            this.Controls.Add(this.lbl_RTS);
            this.Controls.Add(this.lbl_CD);
            this.Controls.Add(this.lbl_DTR);
            this.Controls.Add(this.lbl_DSR);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FMain";
            this.Text = "なんでもワイヤレス接続ユーティリティ";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FMain_FormClosing);
            this.cms_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Btn5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Enable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Battery)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        // 疑似スイッチ表示
        public void ShowSwitch(int sw_sts)
        {
            for (int i = 0; i < 5; i++)
            {
                Bitmap bmpBtn;

                if ((Convert.ToInt32(Math.Pow(2, i)) & sw_sts) != 0)
                {
                    bmpBtn = BtnOnBmp;
                }
                else
                {
                    bmpBtn = BtnOffBmp;
                }

                this.vPicBtn[i].Image = bmpBtn;
                this.vPicBtn[i].Update();
            }

            Bitmap bmpBatBtn;
            if ((sw_sts & 0x80) != 0)
            {
                bmpBatBtn = this.LowBatBmp;
            }
            else
            {
                bmpBatBtn = this.EnableBmp;
            }
            this.pic_Battery.Image = bmpBatBtn;
            Module1.ToggleSwitch(sw_sts);
        }
        // 疑似スイッチ表示(別スレッド用)
        public void ShowSwitchInv(int sw_sts)
        {
            try
            {
                this.Invoke(new MySwSts(this.ShowSwitch), sw_sts);
            }
            catch (Exception )
            {
                return;
            }
        }
        // スイッチ有効・無効表示
        public unsafe void ShowEnable(bool enabled)
        {
            if (enabled)
            {
                this.pic_Enable.Image = this.EnableBmp;
            }
            else
            {
                this.pic_Enable.Image = this.DisableBmp;
            }

            if (enabled)
            {
                this.pic_Battery.Image = this.EnableBmp;
            }
            else
            {
                this.pic_Battery.Image = this.DisableBmp;
            }

            string strMsg;
            if (enabled)
            {
                strMsg = "ワイヤレススイッチは接続されています。";
            }
            else
            {
                strMsg = "ワイヤレススイッチは接続されていません。";
            }
            this.ntf_Main.Text = strMsg;

            Icon enabledIco;
            if (enabled)
            {
                enabledIco = this.EnableIco;
            }
            else
            {
                enabledIco = this.DisableIco;
            }
            this.ntf_Main.Icon = enabledIco;

            if (Module1.pStatus != null)
            {
                if (enabled)
                {
                    *Module1.pStatus = 1;
                }
                else
                {
                    if (Module1.chkUSBSwProcess() == false)
                    {
                        *Module1.pStatus = 0;
                    }
                }
            }
        }
        // スイッチ有効・無効表示用(別スレッド用)
        public void ShowEnableInv(bool enabled)
        {
            try
            {
                this.Invoke(new MyEnable(this.ShowEnable), enabled);
            }
            catch (Exception )
            {
                return;
            }
        }

        // 別スレッド用メッセージ
        public void ShowMsgInv(string msg)
        {
            try
            {
                this.Invoke(new MyMsg(this.ShowMsg), msg);
            }
            catch (Exception )
            {
                return;
            }
        }
        // COMポート状態表示
        public void ShowCOM(bool open1, bool cd1, bool dsr1, bool dtr1, bool rts1, bool cts1)
        {
            Color color;
            if (open1)
            {
                color = Color.Chartreuse;
            }
            else
            {
                color = Color.WhiteSmoke;
            }
            this.lbl_OPEN.BackColor = color;

            Color color1;
            if (cd1)
            {
                color1 = Color.Chartreuse;
            }
            else
            {
                color1 = Color.WhiteSmoke;
            }
            this.lbl_CD.BackColor = color1;

            Color color2;
            if (dsr1)
            {
                color2 = Color.Chartreuse;
            }
            else
            {
                color2 = Color.WhiteSmoke;
            }
            this.lbl_DSR.BackColor = color2;

            Color color3;
            if (dtr1)
            {
                color3 = Color.Chartreuse;
            }
            else
            {
                color3 = Color.WhiteSmoke;
            }
            this.lbl_DTR.BackColor = color3;

            Color color4;
            if (rts1)
            {
                color4 = Color.Chartreuse;
            }
            else
            {
                color4 = Color.WhiteSmoke;
            }
            this.lbl_RTS.BackColor = color4;

            Color color5;
            if (cts1)
            {
                color5 = Color.Chartreuse;
            }
            else
            {
                color5 = Color.WhiteSmoke;
            }
            this.lbl_CTS.BackColor = color5;

            string portName;
            if (open1)
            {
                portName = mPortName;
            }
            else
            {
                portName = "";
            }
            this.lbl_COM.Text = portName;

            this.Update();
        }
        // COMポート状態を別スレッドから
        public void ShowCOMInv()
        {
            bool open1;
            bool cd1;
            bool dsr1;
            bool dtr1;
            bool rts1;
            bool cts1;

            if (mPort == null)
            {
                open1 = false;
                cd1 = false;
                dsr1 = false;
                dtr1 = false;
                rts1 = false;
                cts1 = false;
            }
            else
            {
                open1 = mPort.IsOpen;
                cd1 = mPort.CDHolding;
                dsr1 = mPort.DsrHolding;
                dtr1 = mPort.DtrEnable;
                rts1 = mPort.RtsEnable;
                cts1 = mPort.CtsHolding;
            }

            if ((Module1.fOpen == open1) && (Module1.fCD == cd1) && (Module1.fDSR == dsr1) &&
                (Module1.fDTR == dtr1) && (Module1.fRTS == rts1) && (Module1.fCTS == cts1))
            {
                return;
            }
            else
            {
                try
                {
                    this.Invoke(new MyComSts(this.ShowCOM), open1, cd1, dsr1, dtr1, rts1, cts1);
                }
                catch (Exception )
                {
                }
            }
            Module1.fOpen = open1;
            Module1.fCD = cd1;
            Module1.fDSR = dsr1;
            Module1.fDTR = dtr1;
            Module1.fRTS = rts1;
            Module1.fCTS = cts1;
        }
        // COMポートを開く
        public void OpenCOM()
        {
            SerialPort _port;

            try
            {
                _port = new SerialPort(this.mPortName);
            }
            catch (Exception )
            {
                ShowMsgInv("指定したシリアルポートがありません。");
                return;
            }

            _port.Handshake = Handshake.None;
            _port.ReadTimeout = 1000;

            try
            {
                _port.Open();
            }
            catch (Exception )
            {
                ShowCOMInv();
                ShowBalloon(string.Concat(this.mPortName, "をオープンできません。"));
                ShowMsgInv(string.Concat(this.mPortName, "をオープンできません。"));
                return;
            }

            this.mPort = _port;
            this.ShowEnableInv(true);
            return;
        }

        // COMポートを閉じる
        public void CloseCOM()
        {
            try
            {
                if ((this.mPort != null) && (this.mPort.IsOpen))
                {
                    this.mPort.Close();
                }
                this.mPort = null;
            }
            catch (Exception )
            {
                this.mPort = null;
            }
            this.ShowCOMInv();
            this.ShowEnableInv(false);
        }
        // 更新ボタン、ログクリアボタンの入力切り替え
        public void ShowBtn(bool enable)
        {
            if (!enable)
            {
                btn_Serch.Visible = false;
                txt_Sarch.Visible = true;
                cmb_BT.Enabled = false;
                btn_OK.Enabled = false;
                chk_PortNotSave.Enabled = false;
                btn_LogClear.Enabled = false;
            }
            else
            {
                btn_Serch.Visible = true;
                txt_Sarch.Visible = false;
                cmb_BT.Enabled = true;
                btn_OK.Enabled = true;
                chk_PortNotSave.Enabled = true;
                btn_LogClear.Enabled = true;
            }
            this.Update();
        }
        // BTコンボボックスの項目を追加
        public void SetBTCMB(string strBT)
        {
            cmb_BT.Items.Add(strBT);
            if (strBT == mDeviceName)
            {
                cmb_BT.SelectedIndex = cmb_BT.Items.Count - 1;
            }
        }
        // バージョンメニュー選択
        private void mnu_Version_Click(object sender, EventArgs e)
        {
            //バージョン情報ダイアログのインスタンス作成
            FVersion fform = new FVersion();
			
            //フォームの表示
            fform.ShowDialog();

            return;
        }

        // ヘルプメニュー選択
        private void mnu_Help_Click(object sender, EventArgs e)
        {
            try
            {
                string strURL = "http://www.vendor.example/product/hand/anywireless/AnyWiCon4OPNVManual/readme-Opnv1010.html";
                Process.Start(strURL);
            }
            catch (Exception )
            {
            }
            return;
        }

        // 動作テストメニュー選択
        private void mnu_Test_Click(object sender, EventArgs e)
        {
            this.Show();
            this.ShowInTaskbar = true;
            this.WindowState = FormWindowState.Normal;
            return;
        }

        // バルーン非表示メニュー選択
        private void mnu_NotBalloon_Click(object sender, EventArgs e)
        {
            mnu_NotBalloon.Checked = !mnu_NotBalloon.Checked;
            return;
        }

        // 終了メニュー選択
        private void mnu_Exit_Click(object sender, EventArgs e)
        {
            String str = this.Text +
                "を終了すると、スイッチが使えなくなりますがいいですか？" + '\r' + '\n' +
                "ここで終了しても、ウインドウズを再起動すると使えるようになります。";

            if (DialogResult.OK == MessageBox.Show(str, this.Text + "の警告", MessageBoxButtons.OKCancel,
                MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2))
            {
                Close();
            }
            return;
        }

        // BTスキャンボタンクリック
        private void btn_Serch_Click(object sender, EventArgs e)
        {
            if ((this.mSarchBTThread == null) || (!this.mSarchBTThread.IsAlive))
            {
                cmb_BT.Items.Clear();

                //BTスキャンスレッド作成
                this.mSarchBTThread = new Thread(sarchBTProc);
                this.mSarchBTThread.Start();
            }
            return;
        }          

        //OKボタンクリック
        private void btn_OK_Click(object sender, EventArgs e)
        {
            this.Hide();
            return;
        }

        //ログクリア
        private void btn_LogClear_Click(object sender, EventArgs e)
        {
            txt_Log.Clear();
            return;
        }

        // COMポート選択
        private void cmb_BT_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int loopcnt;

            this.AppRunning = false;

            loopcnt = 0;
            if (this.mSerialThread != null)
            {
                while ((this.mSerialThread.IsAlive) && (loopcnt < 30))
                {
                    Thread.Sleep(100);
                    loopcnt = loopcnt + 1;
                    if (this.mSerialThread == null)
                    {
                        break;
                    }
                }
            }
            if (1 <= this.cmb_BT.SelectedItem.ToString().Length)
            {
                mDeviceName = this.cmb_BT.SelectedItem.ToString();
                mPortName = this.mCOMArr[this.cmb_BT.SelectedIndex];
            }

            if (1 <= this.mPortName.Length)
            {
                this.AppRunning = true;
                this.mSerialThread = new Thread(SerialPortProc);
                this.mSerialThread.Start();
            }
            return;
        }

        // FMainロード時
        private void FMain_Load(object sender, EventArgs e)
        {
            this.ShowInTaskbar = false;
            this.Hide();
            this.AppEndng = false;

            this.mDeviceArr = new string[256];
            this.mCOMArr = new string[256];

            if (0 >= this.mPortName.Length)
            {
                //BTスキャンスレッド作成
                this.mSarchBTThread = new Thread(sarchBTProc);
                this.mSarchBTThread.Start();
            }
            else
            {
                this.mDeviceArr[0] = this.mDeviceName;
                this.mCOMArr[0] = this.mPortName;

                cmb_BT.Items.Add(this.mDeviceName);
                cmb_BT.SelectedIndex = 0;

                if (1 <= this.mPortName.Length)
                {
                    this.AppRunning = true;
                    this.mSerialThread = new Thread(SerialPortProc);
                    this.mSerialThread.Start();
                }
            }
            return;
        }

        // バルーンメッセージを出力する
        public void ShowBalloon(string msg)
        {
            try
            {
                // 別スレッドからはUIスレッドで出す(Mono の X11 は別スレッドから使えない)
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MyMsg(this.ShowBalloon), msg);
                    return;
                }
                if (!this.mnu_NotBalloon.Checked)
                {
                    this.ntf_Main.ShowBalloonTip(10000, this.Text, msg, ToolTipIcon.Info);
                }
            }
            catch (Exception )
            {
                return;
            }
            return;
        }

        // ログ出力
        public unsafe void PutLog(char* msg)
        {
            string strTime = DateTime.Now.ToString("HH:mm:ss.ff");

            if (this.mLogMode)
            {
                txt_Log.AppendText(String.Format("{0}\t{1}\r\n", strTime, new String(msg)));
                txt_Log.SelectionStart = 0;
                txt_Log.Refresh();
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        private NotifyIcon ntf_Main;
        private Label label8;
        private Label label9;
        private ComboBox cmb_BT;
        private Label lbl_COM;
        private Label lbl_Name;
        private Button btn_Serch;
        private ToolStripMenuItem mnu_Help;
        private CheckBox chk_PortNotSave;
        private TextBox txt_Log;
        private Button btn_LogClear;
        private ToolStripMenuItem mnu_NotBalloon;
        private TextBox txt_Sarch;
        private PictureBox pic_Btn1;
        private PictureBox pic_Btn2;
        private PictureBox pic_Btn3;
        private PictureBox pic_Btn4;
        private PictureBox pic_Btn5;
        private PictureBox pic_Enable;
        private PictureBox pic_Battery;
        private Label lbl_OPEN;
        private Label lbl_CD;
        private Label lbl_DSR;
        private Label lbl_DTR;
        private Label lbl_RTS;
        private Label lbl_CTS;
        private Label label2;
        private GroupBox groupBox1;
        private PictureBox pictureBox1;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label1;
        private ContextMenuStrip cms_Main;
        private ToolStripMenuItem mnu_Exit;
        private ToolStripMenuItem mnu_Test;
        private ToolStripMenuItem mnu_Version;
        private Button btn_OK;
        private System.ComponentModel.IContainer components;
    }
}
