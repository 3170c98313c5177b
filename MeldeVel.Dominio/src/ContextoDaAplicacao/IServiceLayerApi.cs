/*
 * Returns B1SLayer SLConnection objects. ObterServiceLayer can be called without settings because
 * its parameter defaults to null.
 */
using B1SLayer;

namespace MeldeVel.Dominio.ContextoDaAplicacao
{
    public interface IServiceLayerApi
    {
        SLConnection ObterServiceLayer(IDbConnectionStringApi dbConnectionStringApi = null);

        SLConnection CriarServiceLayerDoUsuario(IDbConnectionStringApi dbConnectionStringApi);
    }
}
