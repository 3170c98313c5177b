// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A progress bar; Position runs from Properties.Minimum to Properties.Maximum.
    /// </summary>
    public class ProgressBarControl : BaseEdit
    {
        private readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Fill };

        public ProgressBarControl()
        {
            Controls.Add(_bar);
            Height = 18;
            OnPropertiesChanged();
        }

        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemProgressBar();

        /// <summary>
        /// Only stored in this stub, so no progress is shown on the Windows taskbar, unlike
        /// DevExpress.
        /// </summary>
        public bool ShowProgressInTaskBar { get; set; }

        public int Position
        {
            get => EditValue == null ? Properties.Minimum : Convert.ToInt32(EditValue);
            set => EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value));
        }

        public void PerformStep() => Position += Properties.Step;

        protected override void ShowEditValue() => _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, Position));

        protected override void OnPropertiesChanged()
        {
            _bar.Minimum = Properties.Minimum;
            _bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            _bar.Step = Properties.Step;
            ShowEditValue();
        }
    }
}
