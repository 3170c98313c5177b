/*
 * Connects the add-on to the SAP Business One client through Nampula.UI's Application events and a
 * SAP item-event handler, then runs the WinForms message loop. When the connection starts,
 * database migration runs with progress. The dependency-injection host is then built, which calls
 * MeldeVelStartup.Start inside ConfigureServices. Pre-migration, migration and the license check
 * follow. The permission refresh and the notification update run only when DbMeldeVel reports
 * UpdateVersion. Exceptions caught in the handlers are shown on the SAP status bar and are not
 * rethrown.
 */
using System;
using TortaRia.Infra.Cobranca.Antigo;
using TortaRia.Infra.Cobranca.Antigo.Integrity;
using DevExpress.XtraEditors;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Sbo.Autorizacao;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Inicializacao.Menus;
using MeldeVel.UI.Licenciamento;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Nampula.DI;
using Nampula.DI.B1.Helpers;
using Nampula.DI.B1.Users;
using Nampula.Framework;
using Nampula.UI;
using SAPbouiCOM;
using System.ComponentModel;
using UI = Nampula.UI;
using BoMessageTime = SAPbouiCOM.BoMessageTime;

namespace MeldeVel.UI
{
    /// <summary>
    /// Holds the entry point and the event handlers it registers; the static helpers read the
    /// current company and user from the Nampula application singleton.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// A parameterless void signature used to pass a form's Hide or Show method to
        /// Control.Invoke, so the call runs on the thread that owns that form.
        /// </summary>
        private delegate void CloseDelegate();

        /// <summary>
        /// Joins the SAP client: its menus and item events reach the handlers below, and the WinForms
        /// loop runs until the client shuts down.
        /// </summary>
        [STAThread]
        static void Main()
        {
            var app = new Nampula.UI.Application();
            app.OnStartConnection += app_OnStartConnection;
            app.OnStartCreateMenu += app_OnStartCreateMenu;
            app.OnShutDown += app_OnShutDown;
            ApplicationSAP.GetInstance().SAPApp.ItemEvent += SAPApp_ItemEvent;
            System.Windows.Forms.Application.Run(app.MainForm());
        }

        /// <summary>
        /// DPI awareness is switched on only when MeldeVelStartup reports SAP 10 FP2602 or later;
        /// older clients keep the default scaling.
        /// </summary>
        private static void AjustarDpiSeNecessario()
        {
            var startup = new MeldeVelStartup();
            if (!startup.EhSap10Fp2602OuSuperior()) return;

            WindowsFormsSettings.SetDPIAware();
            WindowsFormsSettings.SetPerMonitorDpiAware();
            WindowsFormsSettings.AllowDpiScale = true;
        }

        /// <summary>
        /// Removes the add-on menu, then calls Application.Exit, which makes Run in Main return. A
        /// failure to remove the menu is swallowed so the exit still happens; any other failure
        /// goes to the status bar.
        /// </summary>
        static void app_OnShutDown(object sender, ApplicationEventArgs e)
        {
            try
            {
                try
                {
                    ((SAPbouiCOM.IMenus)ApplicationSAP.GetInstance().SAPApp.Menus).RemoveEx(CriacaoMenuXml.MenuAddOn);
                }
                catch { }

                System.Windows.Forms.Application.Exit();
            }
            catch (Exception ex)
            {
                ((SAPbouiCOM.IApplication)ApplicationSAP.GetInstance().SAPApp).SetStatusBarMessage(ex.Message, BoMessageTime.bmt_Long, true);
            }
        }

        static void app_OnStartConnection(object sender, ApplicationEventArgs e)
        {
            var param = Nampula.UI.Application.GetInstance().GetParam();
            DbMeldeVel Db = new DbMeldeVel();
            // MigratorProgress hands its BackgroundWorker to Db.Start for progress reporting; Db
            // then supplies the DataBaseName and UpdateVersion values used below.
            MigratorProgress.Run((System.Action<BackgroundWorker>)(worker => Db.Start(param, worker)));

            var tortaRiaStartup = new MeldeVelStartup();
            try
            {
                IHostBuilder builder = Host.CreateDefaultBuilder()
               .ConfigureServices((context, services) =>
               {
                   // In a hosted environment the company database from the connection parameters
                   // is passed; otherwise the migrated DbMeldeVel name is used.
                   tortaRiaStartup.Start(GetCompanyDb(), Nampula.DI.Connection.Instance.ConnectionParameter.IsHostedEnvironment ? Nampula.DI.Connection.Instance.ConnectionParameter.CompanyDb : Db.DataBaseName, decimal.One.To<int>(), param.UserName, string.Empty, services);
                   InjecaoDependenciaInfraUi.CarregarInjecaoDependencia(services);
               });

                // ConfigureServices callbacks run during Build, so tortaRiaStartup.Start and the
                // InjecaoDependenciaInfraUi registrations happen here.
                builder.Build();
                // PreMigracao runs after Start has received the service collection and before
                // Migracao further down.
                tortaRiaStartup.PreMigracao();

                if (Nampula.DI.Connection.Instance.IsHana && tortaRiaStartup.EhSap10OuSuperior())
                {
                    var fontSize = tortaRiaStartup.ObterTamanhoFonte(param.UserName);

                    // Only sizes strictly between 0 and 10 change the DevExpress default font. For
                    // example, a size of 9 gives 9 × 5.55 / 10 = 4.995 for Tahoma, and a size of
                    // 10 or more keeps the default.
                    if (fontSize > decimal.Zero && fontSize < 10)
                    {
                        var tahomaSize = ((float)fontSize * 5.55f) / 10f;
                        DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont = new System.Drawing.Font("Tahoma", tahomaSize);
                    }
                }
            }
            catch (Exception ex)
            {
                ((SAPbouiCOM.IApplication)ApplicationSAP.GetInstance().SAPApp).SetStatusBarMessage(ex.Message, BoMessageTime.bmt_Long, true);
            }

            // Migracao sits outside any try block, so it runs even if the host setup above failed,
            // and an exception from it leaves this handler before the permission, license and
            // notification steps.
            tortaRiaStartup.Migracao();
            Security security = new Security();
            // Permissions are rechecked only after a version update; an error is shown on the
            // status bar, and the license check below still runs.
            if (Db.UpdateVersion)
            {
                try
                {
                    security.CheckNewPermision();
                }
                catch (System.Exception ex)
                {
                    ((SAPbouiCOM.IApplication)ApplicationSAP.GetInstance().SAPApp).SetStatusBarMessage(ex.Message, BoMessageTime.bmt_Long, true);
                }
            }

            var validadorDeLicenca = new ValidadorDeLicenca();
            // The license is checked or initialized on every connection for the company database
            // in the connection parameters.
            validadorDeLicenca.ChecarOuInicializarLicenca(Nampula.DI.Connection.Instance.ConnectionParameter.CompanyDb);

            try
            {
                // On a version update, transaction notifications are refreshed for the current
                // company database, then the deletion-authorization handler is resolved with the
                // event sender and run; a failure in either skips the rest of this block.
                if (Db.UpdateVersion)
                {
                    TransNotificationUpdate transNotificationUpdate = new TransNotificationUpdate();
                    transNotificationUpdate.Update(GetCompanyDb());
                    var autorizacaoDeExclusaoHandler = InjecaoDependenciaInfraUi.Resolve<IAutorizacaoExclusao>(sender);
                    autorizacaoDeExclusaoHandler.ExcluirAutorizacaoSeNecessario();
                }
            }
            catch (Exception ex)
            {
                ((SAPbouiCOM.IApplication)ApplicationSAP.GetInstance().SAPApp).SetStatusBarMessage(ex.Message, BoMessageTime.bmt_Long, true);
            }
        }

        /// <summary>
        /// Acts only on before-action events. bubbleEvent stays true unless an exception is caught;
        /// it is then set to false, which tells SAP not to continue processing the event, and the
        /// message is shown.
        /// </summary>
        static void SAPApp_ItemEvent(string formUid, ref ItemEvent pVal, out bool bubbleEvent)
        {
            try
            {
                if (pVal.BeforeAction)
                {
                    string formType = "821";
                    // When form type 821 loads, every open WinForms form is hidden; when that form
                    // closes, Nampula.UI forms are shown again and any other form stays hidden.
                    if (pVal.FormTypeEx.Equals(formType) &&
                        pVal.EventType.ToString().Equals("et_FORM_LOAD"))
                    {
                        foreach (System.Windows.Forms.Form activeForm in System.Windows.Forms.Application.OpenForms)
                        {
                            activeForm.Invoke(new CloseDelegate(activeForm.Hide));
                        }
                    }
                    else
                    if (pVal.FormTypeEx.Equals(formType) &&
                        pVal.EventType.ToString().Equals("et_FORM_CLOSE"))
                    {
                        foreach (System.Windows.Forms.Form activeForm in System.Windows.Forms.Application.OpenForms)
                        {
                            activeForm.Invoke(activeForm is Nampula.UI.Form ? new CloseDelegate(activeForm.Show) : new CloseDelegate(activeForm.Hide));
                        }
                    }

                    string idFormularioConciliacao = "234000007";
                    // This check runs whatever the form type. A click on item 234000007 in OK mode
                    // on a HANA connection activates menu 1304, but only if that menu is enabled.
                    if (pVal.EventType == BoEventTypes.et_CLICK &&
                        pVal.ItemUID == idFormularioConciliacao &&
                        pVal.FormMode == (int)BoFormMode.fm_OK_MODE &&
                        Nampula.DI.Connection.Instance.IsHana)
                    {
                        string idRotinaExtratoBancario = "1304";
                        if (Nampula.UI.ApplicationSAP.GetInstance().GetMenu(idRotinaExtratoBancario).Enabled)
                            ((SAPbouiCOM.IApplication)ApplicationSAP.GetInstance().SAPApp).ActivateMenuItem(idRotinaExtratoBancario);
                    }
                }
                bubbleEvent = true;
            }
            catch (Exception ex)
            {
                bubbleEvent = false;
                ((SAPbouiCOM.IApplication)ApplicationSAP.GetInstance().SAPApp).SetStatusBarMessage(ex.Message, BoMessageTime.bmt_Long, true);
            }
        }

        /// <summary>
        /// Does nothing once the main form is disposed; otherwise the menus are created before the
        /// form system handler is added.
        /// </summary>
        static void app_OnStartCreateMenu(object sender, ApplicationEventArgs e)
        {
            var appMeldeVel = Nampula.UI.Application.GetInstance();

            if (appMeldeVel.MainForm().IsDisposed)
                return;

            var criacaoMenuXml = InjecaoDependenciaInfraUi.Resolve<ICriacaoMenuXml>(sender);
            criacaoMenuXml.CriarMenus();
            criacaoMenuXml.AddFormSystemHandler();
        }

        /// <summary>
        /// Looks the user up by the current user name and company database, both read from the
        /// application's Company.
        /// </summary>
        internal static User GetCurrentUser()
        {
            return B1Helper.GetUser(GetCurrentUserName(), GetCompanyDb());
        }

        /// <summary>
        /// The null-conditional operator returns null instead of throwing while the application has
        /// no Company; GetCurrentUserName below behaves the same way.
        /// </summary>
        internal static string GetCompanyDb()
        {
            return Nampula.UI.Application.GetInstance()
                .Company
                ?.DatabaseName;
        }

        internal static string GetCurrentUserName()
        {
            return Nampula.UI.Application.GetInstance()
                .Company
                ?.UserName;
        }

        /// <summary>
        /// Shows the message on the SAP status bar for the long duration, flagged as an error, just
        /// as the handlers' catch blocks do.
        /// </summary>
        internal static void SetTextStatus(Exception exception)
        {
            ((SAPbouiCOM.IApplication)ApplicationSAP.GetInstance().SAPApp)
                .SetStatusBarMessage(exception.Message, BoMessageTime.bmt_Long, true);
        }
    }

    /// <summary>
    /// Resolves the permission service from the injection container and passes it the authorization
    /// tree built by Seguranca. Program calls it only after a version update.
    /// </summary>
    public class Security
    {
        public void CheckNewPermision()
        {
            var autorizacao = InjecaoDependenciaInfraUi.Resolve<IPermissao>(this);
            autorizacao.VerificaSeHaNovaPermissao(new Dominio.AutorizacoesDeUsuario.Seguranca().ObterArvoreDeAutorizacao());
        }
    }
}
