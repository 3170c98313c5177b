// Stand-in for Sap.Data.Hana.HanaParameterCollection: the parameters of a HanaCommand, in the order
// they were added (the order of the "?" markers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Sap.Data.Hana
{
    /// <summary>
    /// Keeps its parameters in one list in the order they were added; name lookups first strip any
    /// leading ':' or '@' and surrounding double quotes, then compare ignoring case, and the
    /// internal Obter gives null for a missing name where IndexOf gives -1.
    /// </summary>
    public sealed class HanaParameterCollection : DbParameterCollection
    {
        private readonly List<HanaParameter> _itens = new List<HanaParameter>();

        internal IReadOnlyList<HanaParameter> Itens => _itens;

        public override int Count => _itens.Count;

        public override object SyncRoot => _itens;

        public override int Add(object value)
        {
            _itens.Add((HanaParameter)value);
            return _itens.Count - 1;
        }

        public HanaParameter Add(HanaParameter value)
        {
            _itens.Add(value);
            return value;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values)
                Add(value);
        }

        public override void Clear() => _itens.Clear();

        public override bool Contains(object value) => _itens.Contains(value as HanaParameter);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)_itens).CopyTo(array, index);

        public override IEnumerator GetEnumerator() => _itens.GetEnumerator();

        public override int IndexOf(object value) => _itens.IndexOf(value as HanaParameter);

        public override int IndexOf(string parameterName)
        {
            var nome = parameterName?.TrimStart(':', '@').Trim('"');
            return _itens.FindIndex(p => string.Equals(p.Nome, nome, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) => _itens.Insert(index, (HanaParameter)value);

        public override void Remove(object value) => _itens.Remove(value as HanaParameter);

        public override void RemoveAt(int index) => _itens.RemoveAt(index);

        public override void RemoveAt(string parameterName) => _itens.RemoveAt(IndexOf(parameterName));

        protected override DbParameter GetParameter(int index) => _itens[index];

        protected override DbParameter GetParameter(string parameterName) => _itens[IndexOf(parameterName)];

        protected override void SetParameter(int index, DbParameter value) => _itens[index] = (HanaParameter)value;

        protected override void SetParameter(string parameterName, DbParameter value) => _itens[IndexOf(parameterName)] = (HanaParameter)value;

        internal HanaParameter Obter(string nome) => _itens.FirstOrDefault(p => string.Equals(p.Nome, nome, StringComparison.OrdinalIgnoreCase));
    }
}
