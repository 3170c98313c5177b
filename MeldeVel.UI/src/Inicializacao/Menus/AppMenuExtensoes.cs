
using System;
using Nampula.UI;

namespace MeldeVel.UI.Inicializacao.Menus
{
    /// <summary>
    /// Builds the menu tree: each new entry hangs under its father with a UniqueID made from the
    /// father's and its position (BPMm01 -> BPMm0101, BPMm0102, ...).
    /// </summary>
    public static class AppMenuExtensoes
    {
        public static AppMenu AddPopupMenu(this AppMenu pai, string nome) => Adicionar(pai, nome, BoMenuType.mt_POPUP, null);

        public static AppMenu AddStringMenu(this AppMenu pai, string nome, Action acao) => Adicionar(pai, nome, BoMenuType.mt_STRING, acao);

        private static AppMenu Adicionar(AppMenu pai, string nome, BoMenuType tipo, Action acao)
        {
            var menu = new AppMenu
            {
                UniqueID = pai.UniqueID + (pai.SubMenus.Count + 1).ToString("00"),
                StrName = nome,
                Type = tipo,
                Enabled = true
            };
            menu.SetFatherUid(pai.UniqueID, false);
            pai.SubMenus.Add(menu, acao);
            return menu;
        }

        /// <summary>
        /// Hangs the entry under a father; a father of SAP's own menu is marked so.
        /// </summary>
        public static void SetFatherUid(this AppMenu menu, string fatherUid, bool fatherIsSbo)
        {
            menu.FatherUID = fatherUid;
            menu.FatherIsSbo = fatherIsSbo;
        }
    }
}
