/*
 * Declares a connection-string source that can be updated from an environment and credentials.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Web.API.Inicializacao;

public interface IDbConnectionStringByRequest : IDbConnectionStringApi
{
    void UpdateBy(Ambiente ambiente, UsuarioESenha usuarioESenha);
}
