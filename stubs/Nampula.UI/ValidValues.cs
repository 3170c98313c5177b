// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System.Collections;
using System.Collections.Generic;

namespace Nampula.UI
{
    /// <summary>
    /// The entries of a combo, kept in the combo's list.
    /// </summary>
    public class ValidValues : IEnumerable<ValidValue>
    {
        private readonly ComboBox _combo;

        internal ValidValues(ComboBox combo)
        {
            _combo = combo;
        }

        public int Count => _combo.Properties.Items.Count;

        public ValidValue Item(int index) => (ValidValue)_combo.Properties.Items[index];

        public ValidValue Add(object value, string description)
        {
            var validValue = new ValidValue(value, description);
            _combo.Properties.Items.Add(validValue);
            return validValue;
        }

        public void Remove(int index) => _combo.Properties.Items.RemoveAt(index);

        public void Clear()
        {
            _combo.Properties.Items.Clear();
            _combo.ClearSelection();
        }

        public IEnumerator<ValidValue> GetEnumerator()
        {
            foreach (var item in _combo.Properties.Items) yield return (ValidValue)item;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
