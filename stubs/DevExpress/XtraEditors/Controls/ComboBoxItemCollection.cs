// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : Collection<object>
    {
        public event EventHandler CollectionChanged;

        public void AddRange(object[] items)
        {
            foreach (var item in items) Add(item);
        }

        /// <summary>
        /// Both methods are empty in this stub, so each insert still raises CollectionChanged,
        /// whereas DevExpress holds change notifications back until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }

        public void EndUpdate() { }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
