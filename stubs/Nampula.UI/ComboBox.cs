// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraEditors;

namespace Nampula.UI
{
    /// <summary>
    /// A combo of valid values (value and description); Select picks one, Selected gives it.
    /// </summary>
    public class ComboBox : ComboBoxEdit
    {
        private eShowTextCombo _showTextCombo;

        public ComboBox()
        {
            ValidValues = new ValidValues(this);
            Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }

        public ValidValues ValidValues { get; }
        public string DataSourceInformation { get; set; }
        public eValueAlign ValueAlign { get; set; }

        public eShowTextCombo ShowTextCombo
        {
            get => _showTextCombo;
            set { _showTextCombo = value; ShowEditValue(); }
        }

        public ValidValue Selected => EditValue as ValidValue;

        private bool _clearing;

        /// <summary>
        /// Empties the selection as the list is cleared, raising no change: the host raises one
        /// only when a value is selected.
        /// </summary>
        internal void ClearSelection()
        {
            _clearing = true;
            try { EditValue = null; }
            finally { _clearing = false; }
        }

        protected override void OnEditValueChanged()
        {
            if (!_clearing) base.OnEditValueChanged();
        }

        /// <summary>
        /// Picks the entry with that value (compared as text), or at that position.
        /// </summary>
        public void Select(object value, BoSearchKey searchKey = BoSearchKey.psk_ByValue)
        {
            // A text that is no number (the empty value of an "all" entry) is looked up by value.
            if (searchKey == BoSearchKey.psk_Index && !(value is string index && !int.TryParse(index, out _)))
            {
                SelectedIndex = Convert.ToInt32(value);
                return;
            }
            var text = Convert.ToString(value);
            EditValue = ValidValues.FirstOrDefault(v => Convert.ToString(v.Value) == text);
        }

        /// <summary>
        /// Fills the combo with the printers installed on this machine.
        /// </summary>
        public void SetPrinterNames()
        {
            ValidValues.Clear();
            foreach (string printer in PrinterSettings.InstalledPrinters)
                ValidValues.Add(printer, printer);
        }

        protected override string FormatValue(object value)
        {
            if (!(value is ValidValue validValue)) return base.FormatValue(value);
            switch (ShowTextCombo)
            {
                case eShowTextCombo.ShowValue: return Convert.ToString(validValue.Value);
                case eShowTextCombo.Todos: return validValue.Value + " - " + validValue.Description;
                default: return validValue.Description;
            }
        }
    }
}
