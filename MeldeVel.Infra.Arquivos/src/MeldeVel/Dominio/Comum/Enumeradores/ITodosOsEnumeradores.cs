/*
 * Lists enum-like values as BaseParaEnumerador items, either generically or for the API
 * environment types, with one variant named to leave out simulation. The new() constraint admits
 * enums as well as classes.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Dominio.Comum.Enumeradores
{
    public interface ITodosOsEnumeradores
    {
        List<BaseParaEnumerador<T>> ObterTodos<T>() where T : new();
        List<BaseParaEnumerador<T>> ObterEnumeradorDeBase<T>() where T : new();
        List<BaseParaEnumerador<EnumTipoAmbienteProcessoApi>> ObterTiposDeAmbienteApi();
        List<BaseParaEnumerador<EnumTipoAmbienteProcessoApi>> ObterTiposDeAmbienteApiSemSimulacao();
    }
}
