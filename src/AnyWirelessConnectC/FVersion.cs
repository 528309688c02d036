/*
 * Fills the version label of a designer-built dialog from the running assembly's version, and
 * disposes the designer's components together with the form.
 */
namespace AnyWirelessConnect
{
    using System.Windows.Forms;

    /// <summary>
    /// FVersion の概要の説明
    /// プログラムの名前とバージョンを表示するダイアログです。
    /// </summary>
    public partial class FVersion : System.Windows.Forms.Form
    {
        public FVersion()
        {
            this.InitializeComponent();
            this.lbl_Version.Text = "バージョン " + typeof(FVersion).Assembly.GetName().Version.ToString(3);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合 true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
