// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public bool ShowDropDown { get; set; } = true;
        public bool PopupSizeable { get; set; } = true;
        public int DropDownRows { get; set; } = 7;
    }
}
