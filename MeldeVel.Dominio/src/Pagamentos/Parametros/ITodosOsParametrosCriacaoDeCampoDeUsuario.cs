/*
 * Declares one operation that creates user fields from a given Parametro.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace MeldeVel.Dominio.Pagamentos.Parametros;

public interface ITodosOsParametrosCriacaoDeCampoDeUsuario
{
    void CriarCamposDeUsuario(Parametro parametro);
}
