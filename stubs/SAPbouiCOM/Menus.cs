// Stand-in for SAPbouiCOM (the SAP Business One UI API, a COM library of the client, not served):
// the client's menu tree, kept by unique ID.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public class Menus : IMenus
    {
        private readonly Application _application;
        private readonly Dictionary<string, MenuItem> _items = new Dictionary<string, MenuItem>();

        internal Menus(Application application)
        {
            _application = application;
        }

        /// <summary>
        /// The entries with no father: the client's own main menus.
        /// </summary>
        public IEnumerable<MenuItem> Roots => _items.Values.Where(m => m.Father == null);

        public int Count => _items.Count;

        public bool Exists(string UniqueID) => UniqueID != null && _items.ContainsKey(UniqueID);

        public MenuItem Item(object Index)
        {
            if (Index is int position) return _items.Values.ElementAt(position);
            if (Index != null && _items.TryGetValue(Index.ToString(), out var item)) return item;
            throw new ArgumentException("Menu - Not found  [" + Index + "]");
        }

        public MenuItem Add(string fatherUid, string uniqueId, string text, BoMenuType type)
        {
            if (Exists(uniqueId)) throw new InvalidOperationException("Menu - Already exists  [" + uniqueId + "]");
            MenuItem father = null;
            if (!string.IsNullOrEmpty(fatherUid))
            {
                father = Item(fatherUid);
                if (father.Type != BoMenuType.mt_POPUP) throw new InvalidOperationException("Menu - Father is not a popup  [" + fatherUid + "]");
            }
            var item = new MenuItem(_application, uniqueId, text, type) { Father = father };
            father?.SubMenus.Add(item);
            _items.Add(uniqueId, item);
            _application.OnMenusChanged();
            return item;
        }

        /// <summary>
        /// Removes the entry with everything under it.
        /// </summary>
        public void RemoveEx(string UniqueID)
        {
            var item = Item(UniqueID);
            foreach (var sub in item.SubMenus.ToList()) RemoveEx(sub.UID);
            item.Father?.SubMenus.Remove(item);
            _items.Remove(UniqueID);
            _application.OnMenusChanged();
        }
    }
}
