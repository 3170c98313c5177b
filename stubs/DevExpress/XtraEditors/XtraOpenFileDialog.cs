// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraOpenFileDialog
    {
        public XtraOpenFileDialog()
        {
        }

        /// <summary>
        /// The designer's form: the dialog holds nothing that the container must dispose.
        /// </summary>
        public XtraOpenFileDialog(System.ComponentModel.IContainer container)
        {
        }

        public string FileName { get; set; } = "";
        public string DefaultExt { get; set; } = "";
        public string Filter { get; set; } = "";
        public string Title { get; set; } = "";
        public string InitialDirectory { get; set; } = "";

        public DialogResult ShowDialog()
        {
            using (var dialog = new OpenFileDialog { FileName = FileName, DefaultExt = DefaultExt, Filter = Filter, Title = Title, InitialDirectory = InitialDirectory })
            {
                var result = dialog.ShowDialog();
                FileName = dialog.FileName;
                return result;
            }
        }
    }
}
