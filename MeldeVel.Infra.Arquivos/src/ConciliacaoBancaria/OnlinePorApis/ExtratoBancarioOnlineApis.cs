/*
 * Discovers every direct subclass of BaseExtratoBancarioOnline in its assembly. It creates each
 * one with its parameterless constructor and collects the API descriptor it exposes. New instances
 * are built on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
    public class ExtratoBancarioOnlineApis
    {
        public List<IExtratoBancarioOnlineApi> ObterTodasAsApis()
        {
            var resultado = new List<IExtratoBancarioOnlineApi>();

            Assembly assembly = typeof(BaseExtratoBancarioOnline).Assembly;
            var tipos = assembly.GetTypes()
                                .Where(t => t.BaseType == typeof(BaseExtratoBancarioOnline));

            foreach (var tipo in tipos)
            {
                // A type whose instance does not match the pattern is skipped rather than added as
                // null.
                if (!(Activator.CreateInstance(tipo) is BaseExtratoBancarioOnline instancia))
                    continue;

                resultado.Add((IExtratoBancarioOnlineApi)instancia.ProcessoOnlineApi);
            }

            return resultado;
        }
    }
}
