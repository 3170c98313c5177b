using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Comum.Enumeradores
{
    /// <summary>
    /// Lists the values of an enumeration, in order, each once with the text of its Description
    /// attribute (or its name), for combos and validations. A value that several names share is
    /// described by the name that carries the attribute.
    /// </summary>
    public class TodosOsEnumeradores : ITodosOsEnumeradores
    {
        public List<BaseParaEnumerador<T>> ObterTodos<T>() where T : new()
        {
            var descricoes = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(campo => campo.IsDefined(typeof(DescriptionAttribute), false))
                .ToLookup(campo => campo.GetValue(null), campo => campo.GetCustomAttribute<DescriptionAttribute>().Description);

            return Enum.GetValues(typeof(T)).Cast<Enum>().Distinct()
                .Select(valor => new BaseParaEnumerador<T> { ID = (T)(object)valor, Description = descricoes[valor].FirstOrDefault() ?? valor.GetDescription() })
                .ToList();
        }

        public List<BaseParaEnumerador<T>> ObterEnumeradorDeBase<T>() where T : new() => ObterTodos<T>();

        public List<BaseParaEnumerador<EnumTipoAmbienteProcessoApi>> ObterTiposDeAmbienteApi() => ObterTodos<EnumTipoAmbienteProcessoApi>();

        public List<BaseParaEnumerador<EnumTipoAmbienteProcessoApi>> ObterTiposDeAmbienteApiSemSimulacao() =>
            ObterTiposDeAmbienteApi().Where(t => t.ID != EnumTipoAmbienteProcessoApi.Simulacao).ToList();
    }
}
