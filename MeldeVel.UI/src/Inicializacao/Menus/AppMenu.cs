/*
 * Holds one menu entry's flags, text, type, ids and icon path, plus child entries paired with the
 * action each one runs.
 */
using Nampula.UI;

namespace MeldeVel.UI.Inicializacao.Menus
{
    public class AppMenu
    {
        public bool Checked { get; set; }

        public bool Enabled { get; set; }

        public string FatherUID { get; set; }

        public string StrName { get; set; }

        public BoMenuType Type { get; set; }

        public string UniqueID { get; set; }
        public string Image { get; set; }
        public bool FatherIsSbo { get; set; }

        public AppMenu()
        {
            // Starts empty so that ConverterEmXml can call SubMenus.Any() without a null check.
            SubMenus = new Dictionary<AppMenu, Action>();
        }

        public Dictionary<AppMenu, Action> SubMenus { get; set; }
    }
}
