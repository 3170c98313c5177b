// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler CollectionChanged;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons) Add(button);
        }

        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            Renumber();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Renumber();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Renumber();
        }

        private void Renumber()
        {
            for (var i = 0; i < Count; i++) this[i].Index = i;
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
