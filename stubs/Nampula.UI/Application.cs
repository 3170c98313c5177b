// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System;
using System.Configuration;
using Nampula.DI;

namespace Nampula.UI
{
    /// <summary>
    /// The add-on inside the SAP client. When the client's main window first shows, it connects to the
    /// company database and raises OnStartConnection, then OnStartCreateMenu; when the client shuts
    /// down it raises OnShutDown. A handler's exception goes to the status bar and ends the start: no
    /// further start event is raised after it.
    /// The connection comes from the add-on's settings (appSettings: Server, DbServerType, CompanyDb,
    /// DbUser, DbPassword, UserName, IsHostedEnvironment), as the client would hand it over.
    /// </summary>
    public class Application
    {
        private static Application _instance;
        private bool _started;

        public Application()
        {
            _instance = this;
            var sapApp = ApplicationSAP.GetInstance().SAPApp;
            sapApp.AppEvent += eventType =>
            {
                if (eventType == SAPbouiCOM.BoAppEventTypes.aet_ShutDown)
                    Raise(OnShutDown);
            };
            sapApp.Window.Shown += (sender, e) => Start();
        }

        public static Application GetInstance() => _instance ?? new Application();

        public event ApplicationEventHandler OnStartConnection;
        public event ApplicationEventHandler OnStartCreateMenu;
        public event ApplicationEventHandler OnShutDown;

        public SAPbouiCOM.Company Company => ApplicationSAP.GetInstance().SAPApp.Company;

        /// <summary>
        /// The client's main window, which the add-on's message loop runs on.
        /// </summary>
        public System.Windows.Forms.Form MainForm() => ApplicationSAP.GetInstance().SAPApp.Window;

        public ConnectionParameter GetParam() => Connection.Instance.ConnectionParameter;

        private void Start()
        {
            if (_started) return;
            _started = true;
            try
            {
                Connection.Instance.Connect(ReadConnectionParameter());
                Company.DatabaseName = GetParam().CompanyDb;
                Company.UserName = GetParam().UserName;
                Company.ServerName = GetParam().Server;
            }
            catch (Exception ex)
            {
                SetTextOnStatusBar(ex.Message);
            }
            if (Raise(OnStartConnection))
                Raise(OnStartCreateMenu);
        }

        private static ConnectionParameter ReadConnectionParameter()
        {
            var settings = ConfigurationManager.AppSettings;
            return new ConnectionParameter
            {
                Server = settings["Server"] ?? "localhost",
                DbServerType = (DbServerType)Enum.Parse(typeof(DbServerType), settings["DbServerType"] ?? nameof(DbServerType.dst_MSSQL)),
                CompanyDb = settings["CompanyDb"] ?? "",
                DBUser = settings["DbUser"] ?? "",
                DBPassword = settings["DbPassword"] ?? "",
                UserName = settings["UserName"] ?? "manager",
                IsHostedEnvironment = bool.TryParse(settings["IsHostedEnvironment"], out var hosted) && hosted
            };
        }

        private bool Raise(ApplicationEventHandler handler)
        {
            try
            {
                handler?.Invoke(this, new ApplicationEventArgs());
                return true;
            }
            catch (Exception ex)
            {
                SetTextOnStatusBar(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Opens in the client the object that a linked button points at.
        /// </summary>
        public void PeformLinkedButton(Form form, LinkedButtonEventArgs e)
        {
            ApplicationSAP.GetInstance().SAPApp.OpenForm((int)e.LinkedObjectType, string.Join(",", e.Values));
        }

        public SAPbouiCOM.MenuItem GetMenu(string uniqueId) => ApplicationSAP.GetInstance().GetMenu(uniqueId);

        public void SetTextOnStatusBar(string text, BoMessageTime time = BoMessageTime.bmt_Short,
            BoStatusBarMessageType type = BoStatusBarMessageType.smt_Error)
        {
            ApplicationSAP.GetInstance().StatusBar(text, time, type);
        }
    }
}
