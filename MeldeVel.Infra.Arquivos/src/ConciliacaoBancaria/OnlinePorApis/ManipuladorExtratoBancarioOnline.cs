/*
 * Maps API codes to handler types. At construction it instantiates each direct subclass of the
 * type parameter found in that type's assembly and records the subclass under its API's CodigoApi.
 * CrieManipuladorDeWebService looks up that map and returns a new instance of the matching type
 * each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
    public class ManipuladorExtratoBancarioOnline<TBaseRegistroNoWebService>
    {
        protected ManipuladorExtratoBancarioOnline()
        {
            CarregeOsTiposDisponiveis();
        }

        private Dictionary<string, Type> ManipuladorDeApis { get; set; }

        public TBaseRegistroNoWebService CrieManipuladorDeWebService(IExtratoBancarioOnlineApi extratoBancarioOnlineApi)
        {
            try
            {
                var tipo = ObtenhaTipoDoLeitorDeWebService(extratoBancarioOnlineApi.CodigoApi);
                // For an unknown code the looked-up type is null, so CreateInstance throws. The
                // catch below wraps that error.
                return (TBaseRegistroNoWebService)Activator.CreateInstance(tipo);
            }
            catch (Exception ex)
            {
                // The API object is formatted through its ToString(), not its code.
                throw new Exception("Não foi possível criar um manipulador para " + string.Format(" a API {0} de Pagamento.", extratoBancarioOnlineApi), ex);
            }
        }

        private Type ObtenhaTipoDoLeitorDeWebService(string codigoApi)
        {
            // A miss returns null instead of throwing, which leaves the failure to the caller.
            return ManipuladorDeApis.TryGetValue(codigoApi, out var tipo)
                                        ? tipo
                                        : null;
        }

        private void CarregeOsTiposDisponiveis()
        {
            ManipuladorDeApis = new Dictionary<string, Type>();
            Assembly assembly = typeof(TBaseRegistroNoWebService).Assembly;
            // The match is on BaseType equality, so only direct subclasses are registered, not
            // deeper descendants.
            var tipos = assembly.GetTypes()
                                .Where(t => t.BaseType == typeof(TBaseRegistroNoWebService));

            foreach (var tipo in tipos)
            {
                if (!(Activator.CreateInstance(tipo) is TBaseRegistroNoWebService instancia))
                    continue;

                if (!(instancia is BaseServicoProcessoOnline tw))
                    return;

                // Dictionary.Add throws if two handlers report the same CodigoApi. That would make
                // the constructor, and so the factory, fail.
                ManipuladorDeApis.Add(tw.ProcessoOnlineApi.CodigoApi, tipo);
            }
        }
    }
}
