// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// The mask given as named settings ("MaskManagerType", "mask", ...).
    /// </summary>
    public class MaskSettings
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Set(string name, object value) => _values[name] = value;

        public object Get(string name) => _values.TryGetValue(name, out var value) ? value : null;

        public string MaskExpression => Get("mask") as string;
    }
}
