using TortaRia.Web.API.DadosControllers.Integridade;
using MeldeVel.Cliente;
using MeldeVel.Cliente.DbTypes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Log;

namespace TortaRia.Web.API.Inicializacao;

/// <summary>
/// Per-request connection source; UpdateBy sets the environment and caller credentials that later
/// connection strings are built from.
/// </summary>
public interface IDbConnectionStringByRequest : IDbConnectionStringApi
{
    void UpdateBy(Ambiente ambiente, UsuarioESenha usuarioESenha);
}
