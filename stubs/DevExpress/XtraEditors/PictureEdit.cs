// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Shows an image; the value is an Image or its bytes.
    /// </summary>
    public class PictureEdit : BaseEdit
    {
        /// <summary>
        /// No context menu for loading, saving or pasting an image is offered here, unlike the
        /// DevExpress PictureEdit.
        /// </summary>
        private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public PictureEdit()
        {
            Controls.Add(_picture);
            Forward(_picture);
        }

        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();

        public Image Image
        {
            get => _picture.Image;
            set => EditValue = value;
        }

        protected override void ShowEditValue()
        {
            switch (EditValue)
            {
                case Image image:
                    _picture.Image = image;
                    break;
                case byte[] bytes when bytes.Length > 0:
                    _picture.Image = Image.FromStream(new MemoryStream(bytes));
                    break;
                default:
                    _picture.Image = null;
                    break;
            }
        }

        protected override void OnPropertiesChanged() => _picture.SizeMode = Properties.SizeMode;
    }
}
