// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// An editor: a value (EditValue) shown in an inner WinForms control, with its settings in
    /// Properties. The inner control's keys, clicks and focus are raised on the editor.
    /// </summary>
    public class BaseEdit : BaseControl
    {
        private RepositoryItem _properties;
        private object _editValue;

        public RepositoryItem Properties
        {
            get
            {
                if (_properties == null)
                {
                    _properties = CreateRepositoryItem();
                    _properties.OwnerEdit = this;
                    _properties.PropertiesChanged += (sender, e) => OnPropertiesChanged();
                }
                return _properties;
            }
        }

        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        [Browsable(false)]
        public virtual object EditValue
        {
            get => _editValue;
            set => ChangeEditValue(value);
        }

        public virtual object OldEditValue { get; private set; }

        public bool IsModified { get; set; }

        /// <summary>
        /// Stores a new value, unless a handler of EditValueChanging cancels it, and shows it.
        /// </summary>
        protected void ChangeEditValue(object value)
        {
            if (Equals(_editValue, value))
                return;
            var changing = new ChangingEventArgs(_editValue, value);
            EditValueChanging?.Invoke(this, changing);
            Properties.RaiseEditValueChanging(this, changing);
            if (changing.Cancel)
            {
                ShowEditValue();
                return;
            }
            OldEditValue = _editValue;
            _editValue = changing.NewValue;
            IsModified = true;
            ShowEditValue();
            OnEditValueChanged();
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Puts the value into the inner control.
        /// </summary>
        protected virtual void ShowEditValue()
        {
        }

        protected virtual void OnPropertiesChanged()
        {
        }

        public virtual string DisplayText => Properties.GetDisplayText(EditValue);

        public virtual bool DoValidate() => Validate();

        private bool Validate()
        {
            var args = new CancelEventArgs();
            OnValidating(args);
            if (args.Cancel) return false;
            OnValidated(EventArgs.Empty);
            return true;
        }

        public void Reset() => EditValue = null;

        /// <summary>
        /// Raises the inner control's keys, clicks and focus on the editor.
        /// </summary>
        protected void Forward(Control inner)
        {
            inner.KeyDown += (sender, e) => OnKeyDown(e);
            inner.KeyUp += (sender, e) => OnKeyUp(e);
            inner.KeyPress += (sender, e) => OnKeyPress(e);
            inner.Click += (sender, e) => OnClick(e);
            inner.DoubleClick += (sender, e) => OnDoubleClick(e);
            inner.MouseDown += (sender, e) => OnMouseDown(e);
            inner.MouseUp += (sender, e) => OnMouseUp(e);
            inner.GotFocus += (sender, e) => OnGotFocus(e);
            inner.LostFocus += (sender, e) => OnLostFocus(e);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
