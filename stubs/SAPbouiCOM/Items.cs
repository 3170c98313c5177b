// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the items of a client form.
using System;
using System.Collections.Generic;

namespace SAPbouiCOM
{
    public class Items
    {
        private readonly Form _form;
        private readonly Dictionary<string, Item> _items = new Dictionary<string, Item>();

        internal Items(Form form)
        {
            _form = form;
        }

        public int Count => _items.Count;

        public Item Add(string uniqueId, object specific)
        {
            var item = new Item(_form, uniqueId, specific);
            _items.Add(uniqueId, item);
            return item;
        }

        public Item Item(object Index)
        {
            if (Index != null && _items.TryGetValue(Index.ToString(), out var item)) return item;
            throw new ArgumentException("Item - Invalid item  [" + Index + "]");
        }
    }
}
