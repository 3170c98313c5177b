using LicenseControlLib;
using Nampula.UI;

namespace MeldeVel.UI.Inicializacao.Menus
{
    /// <summary>
    /// The licence entry of the add-on's configuration menu: a click shows the stored licence of
    /// the product, or the licence service's refusal when there is none.
    /// </summary>
    public static class ExtensoesDoLicenseService
    {
        public static void CreateMenu(this LicenseService licenseService, SAPbouiCOM.MenuItem menuPai)
        {
            var sapApp = ApplicationSAP.GetInstance().SAPApp;
            var uniqueId = menuPai.UID + "LIC";
            if (sapApp.Menus.Exists(uniqueId))
                sapApp.Menus.RemoveEx(uniqueId);
            sapApp.Menus.Add(menuPai.UID, uniqueId, "Licença", SAPbouiCOM.BoMenuType.mt_STRING);

            ApplicationSAP.GetInstance().MenuEvent += (sender, e) =>
            {
                if (!e.MenuEvent.BeforeAction || e.MenuEvent.MenuUID != uniqueId)
                    return;
                sapApp.MessageBox(ObterTextoDaLicenca(licenseService));
            };
        }

        private static string ObterTextoDaLicenca(LicenseService licenseService)
        {
            try
            {
                var licenca = licenseService.GetLicenseInfo();
                return $"Produto: {licenca.ProductName}\nTipo: {licenca.LicenceType}\nExpira em: {licenca.DateExpiration:dd/MM/yyyy}";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
