/*
 * Wraps one Ambiente and one UsuarioESenha and exposes their fields as read/write properties, so
 * reading or setting a property goes straight to those objects. From these fields it builds SQL
 * Server or SAP HANA connection strings, with the choice made by IsHana. The strings come in four
 * forms: for a named database, with no database, for the company database, and for the add-on
 * database.
 */
using MeldeVel.Infra.Tipos.Extensoes;

namespace TortaRia.Web.API.Inicializacao
{
    public class DbConnectionString(Ambiente ambienteDoSap = null, UsuarioESenha usuarioESenha = null) : IDbConnectionStringByRequest
    {
        /// <summary>
        /// A null argument is replaced by an empty object, so the property getters never
        /// dereference null.
        /// </summary>
        private Ambiente _ambienteDoSap = ambienteDoSap ?? new Ambiente();
        private UsuarioESenha _usuarioESenha = usuarioESenha ?? new UsuarioESenha();

        /// <summary>
        /// The given instances are stored as they are, not copied. Setting a property such as
        /// Server afterwards changes the Ambiente passed in, which may be an entry of the Ambientes
        /// list.
        /// </summary>
        public void UpdateBy(Ambiente ambiente, UsuarioESenha usuarioESenha)
        {
            _ambienteDoSap = ambiente ?? new Ambiente();
            _usuarioESenha = usuarioESenha ?? new UsuarioESenha();
        }

        public string Server
        {
            get => _ambienteDoSap.Server;
            set => _ambienteDoSap.Server = value;
        }

        public string CompanyDb
        {
            get => _ambienteDoSap.CompanyDb;
            set => _ambienteDoSap.CompanyDb = value;
        }

        public string DbUser
        {
            get => _ambienteDoSap.DbUser;
            set => _ambienteDoSap.DbUser = value;
        }

        public string DbPassword
        {
            get => _ambienteDoSap.DbPassword;
            set => _ambienteDoSap.DbPassword = value;
        }

        public string UserName
        {
            get => _usuarioESenha.UserName;
            set => _usuarioESenha.UserName = value;
        }

        public string Password
        {
            get => _usuarioESenha.Password;
            set => _usuarioESenha.Password = value;
        }

        public string ServiceLayer 
        {
            get => _ambienteDoSap.ServiceLayer;
            set => _ambienteDoSap.ServiceLayer = value;
        }

        public bool IsHana
        {
            get => _ambienteDoSap.IsHana;
            set => _ambienteDoSap.IsHana = value;
        }
        public bool AmbienteCloud
        {
            get => _ambienteDoSap.AmbienteCloud;
            set => _ambienteDoSap.AmbienteCloud = value;
        }

        public string BancoDoAddon
        {
            get => _ambienteDoSap.BancoDoAddon;
            set => _ambienteDoSap.BancoDoAddon = value;
        }

        public string SessionId 
        {
            get => _usuarioESenha.SessionId;
            set => _usuarioESenha.SessionId = value;
        }
        public string Version 
        {
            get => _usuarioESenha.Version;
            set => _usuarioESenha.Version = value;
        }
        public int SessionTimeout 
        {
            get => _usuarioESenha.SessionTimeout;
            set => _usuarioESenha.SessionTimeout = value;
        }

        /// <summary>
        /// RouteId, TokenDeAcesso and IdDaEmpresaNoSap are stored on this object itself rather than
        /// in the wrapped objects, so UpdateBy does not change them.
        /// </summary>
        public string RouteId { get; set; }

        public string TokenDeAcesso { get; set; }

        public string IdDaEmpresaNoSap { get; set; }

        public string ProviderName => "";

        /// <summary>
        /// For example, if AmbienteCloud is true and CompanyDb is SBO_A, the result is SBO_A; if
        /// AmbienteCloud is false, the result is BancoDoAddon.
        /// </summary>
        public string BancoDeDadosDoAddon => AmbienteCloud ? CompanyDb : BancoDoAddon;

        /// <summary>
        /// A blank or whitespace dbName falls back to ConnectionStringSemBanco. Otherwise double
        /// quotes are removed from dbName, so "\"SBO_A\"" becomes SBO_A, and the name is used as
        /// CURRENTSCHEMA on HANA or as Database on SQL Server.
        /// </summary>
        public string ObterConnectionString(string dbName)
        {
            if (string.IsNullOrWhiteSpace(dbName)) return ConnectionStringSemBanco;


            return IsHana
                ? $"UID={DbUser};PWD={DbPassword};{Server.ParametroDeServidorHana()};CURRENTSCHEMA={dbName.Replace("\"", string.Empty)};encrypt=false;sslValidateCertificate=false"
                : $@"Server={Server};" +
                    $@"Database={dbName.Replace("\"", string.Empty)};"
                    + $@"User Id={DbUser};"
                    + $@"Password={DbPassword};"
                    + $@"Connection Timeout=0;TrustServerCertificate=True;Max Pool Size=300;";
        }

        /// <summary>
        /// Same settings as ObterConnectionString but with no schema or database, so the connection
        /// opens in the server's default.
        /// </summary>
        public string ConnectionStringSemBanco =>
            IsHana
            ? $"UID={DbUser};PWD={DbPassword};{Server.ParametroDeServidorHana()};encrypt=false;sslValidateCertificate=false"
            : $@"Server={Server};"
                + $@"User Id={DbUser};"
                + $@"Password={DbPassword};"
                + $@"Connection Timeout=0;TrustServerCertificate=True;Max Pool Size=300;";


        /// <summary>
        /// Targets CompanyDb. The HANA branch removes double quotes from CompanyDb, while the SQL
        /// Server branch inserts it unchanged.
        /// </summary>
        public string ConnectionString =>
            IsHana
            ? $"UID={DbUser};PWD={DbPassword};{Server.ParametroDeServidorHana()};CURRENTSCHEMA={CompanyDb.Replace("\"", string.Empty)};encrypt=false;sslValidateCertificate=false"
            : $@"Server={Server};"
                + $@"Database={CompanyDb};"
                + $@"User Id={DbUser};"
                + $@"Password={DbPassword};"
                + $@"Connection Timeout=0;TrustServerCertificate=True;Max Pool Size=300;";

        /// <summary>
        /// Both branches wrap the add-on database name in double quotes. For example, ADDON gives
        /// CURRENTSCHEMA="ADDON" on HANA, after any existing quotes are stripped, and
        /// Database="ADDON" on SQL Server, where the verbatim "" yields a single quote character.
        /// </summary>
        public string ConnectionStringDoAddon =>
            IsHana
            ? $"UID={DbUser};PWD={DbPassword};{Server.ParametroDeServidorHana()};CURRENTSCHEMA=\"{BancoDeDadosDoAddon.Replace("\"", string.Empty)}\";encrypt=false;sslValidateCertificate=false"
            : $@"Server={Server};"
                + $@"Database=""{BancoDeDadosDoAddon}"";"
                + $@"User Id={DbUser};"
                + $@"Password={DbPassword};"
                + $@"Connection Timeout=0;TrustServerCertificate=True;Max Pool Size=300;";
        /// <summary>
        /// The name of the shared common database differs by engine: SBOCOMMON on HANA and
        /// SBO-COMMON on SQL Server.
        /// </summary>
        public string CommonDb => IsHana ? "SBOCOMMON" : "SBO-COMMON";
        /// <summary>
        /// This auto-property is stored here and is not linked to the wrapped Ambiente's SLDServer.
        /// </summary>
        public string SLDServer {get; set;}
    }
}
