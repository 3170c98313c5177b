/*
 * Lists the API description of each direct subclass of BaseRegistroOnlineCobranca in its assembly,
 * by creating an instance of every such type and collecting its RegistroOnlineCobrancaApi. Each
 * call rescans and builds new instances with nothing cached, and an instance whose property is
 * null adds a null entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
    public class RegistrosOnlineCobrancaApis
    {
        public List<IRegistroOnlineCobrancaApi> ObterTodasAsApis()
        {
            var apisExistentes = new List<IRegistroOnlineCobrancaApi>();

            var assembly = typeof(BaseRegistroOnlineCobranca).Assembly;
            var tipos = assembly
                .GetTypes()
                .Where(c => c.BaseType == typeof(BaseRegistroOnlineCobranca));

            foreach (var tipoApi in tipos)
            {
                // An abstract type, or one without a public parameterless constructor, makes
                // CreateInstance throw here instead of being skipped.
                if (!(Activator.CreateInstance(tipoApi) is BaseRegistroOnlineCobranca instancia))
                    continue;

                apisExistentes.Add(instancia.RegistroOnlineCobrancaApi);
            }
            return apisExistentes;
        }
    }
}
