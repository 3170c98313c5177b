// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A date field: typed in the current culture's short form or picked from a calendar; an empty
    /// field has no value and DateTime gives DateTime.MinValue.
    /// </summary>
    public class DateEdit : PopupBaseEdit
    {
        public DateEdit()
        {
            Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        }

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();

        public event EventHandler DateTimeChanged;

        public DateTime DateTime
        {
            get => EditValue is DateTime date ? date : DateTime.MinValue;
            set => EditValue = value == DateTime.MinValue ? null : (object)value;
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            DateTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date) ? (object)date : EditValue;
        }

        protected override string FormatValue(object value)
        {
            if (value is DateTime date) return date.ToString("d", CultureInfo.CurrentCulture);
            return base.FormatValue(value);
        }

        protected override Control CreatePopupControl()
        {
            var calendar = new MonthCalendar { MaxSelectionCount = 1 };
            if (EditValue is DateTime date) calendar.SetDate(date);
            calendar.DateSelected += (sender, e) =>
            {
                DateTime = e.Start.Date;
                ClosePopup();
            };
            return calendar;
        }
    }
}
