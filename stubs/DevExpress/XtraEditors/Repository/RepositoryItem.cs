// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor, shared by a stand-alone editor and the cells of a grid column.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public bool AutoHeight { get; set; } = true;
        public bool AllowMouseWheel { get; set; } = true;
        public string Name { get; set; } = "";
        public string NullText { get; set; } = "";
        public object Tag { get; set; }

        public bool ReadOnly
        {
            get => _readOnly;
            set { _readOnly = value; OnPropertiesChanged(); }
        }

        /// <summary>
        /// The stand-alone editor these settings belong to, if any.
        /// </summary>
        public BaseEdit OwnerEdit { get; internal set; }

        public event EventHandler PropertiesChanged;
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        protected void OnPropertiesChanged() => PropertiesChanged?.Invoke(this, EventArgs.Empty);

        internal void RaiseEditValueChanged(object sender, EventArgs e) => EditValueChanged?.Invoke(sender, e);

        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) => EditValueChanging?.Invoke(sender, e);

        public virtual string GetDisplayText(object editValue) => DisplayFormat.GetDisplayText(editValue);

        public void BeginInit() { }

        public void EndInit() => OnPropertiesChanged();

        public void BeginUpdate() { }

        public void EndUpdate() => OnPropertiesChanged();
    }
}
