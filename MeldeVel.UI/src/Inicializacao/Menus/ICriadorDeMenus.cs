/*
 * Two menu-setup contracts sharing AddFormSystemHandler; they differ only in naming their creation
 * method.
 */
namespace MeldeVel.UI.Inicializacao.Menus
{
    public interface ICriacaoMenuXml
    {
        void CriarMenus();
        void AddFormSystemHandler();
    }

    internal interface ICriadorDeMenus
    {
        void CreateMenus();
        void AddFormSystemHandler();
    }
}
