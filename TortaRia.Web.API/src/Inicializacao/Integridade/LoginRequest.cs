/*
 * Carries the SAP environment and credentials of a login and converts them into what other
 * services use: a connection string built from both parts, and a connected user that holds the
 * username and password.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using System.Text.Json.Serialization;

namespace TortaRia.Web.API.Inicializacao.Integridade
{
    public class LoginRequest
    {
        public Ambiente AmbienteDoSap { get; set; }
        public UsuarioESenha UsuarioESenha { get; set; }

        public IDbConnectionStringApi ConvertToDbConnection()
        {
            var dbConnectionString = new DbConnectionString(this.AmbienteDoSap, this.UsuarioESenha);
            dbConnectionString.UpdateBy(this.AmbienteDoSap, this.UsuarioESenha);
            return dbConnectionString;
        }

        public IUsuarioConectado ConvertToUserConected()
        {
            var userConected = new UsuarioConectado()
            {
                UserName = this.UsuarioESenha.UserName,
                Password = this.UsuarioESenha.Password
            };
            return userConected;
        }
    }
}
