using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Comum.Enumeradores
{
    /// <summary>
    /// Lists the values of an enumeration, in order, each once with the text of its Description
    /// attribute (or its name), for combos and validations.
    /// </summary>
    public class TodosOsEnumeradores : ITodosOsEnumeradores
    {
        public List<BaseParaEnumerador<T>> ObterTodos<T>() where T : new()
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>().Distinct()
                .Select(valor => new BaseParaEnumerador<T> { ID = (T)(object)valor, Description = valor.GetDescription() })
                .ToList();
        }

        public List<BaseParaEnumerador<T>> ObterEnumeradorDeBase<T>() where T : new() => ObterTodos<T>();

        public List<BaseParaEnumerador<EnumTipoAmbienteProcessoApi>> ObterTiposDeAmbienteApi() => ObterTodos<EnumTipoAmbienteProcessoApi>();

        public List<BaseParaEnumerador<EnumTipoAmbienteProcessoApi>> ObterTiposDeAmbienteApiSemSimulacao() =>
            ObterTiposDeAmbienteApi().Where(t => t.ID != EnumTipoAmbienteProcessoApi.Simulacao).ToList();
    }
}
