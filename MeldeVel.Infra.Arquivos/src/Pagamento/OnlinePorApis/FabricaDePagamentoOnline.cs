/*
 * Builds a map from API code to handler type and creates handlers from it. When the first
 * manipulator is constructed, it scans the assembly of the generic type argument for classes whose
 * direct base is that type. It instantiates each one once, reads its ProcessoOnlineApi.CodigoApi
 * and stores the type under that code. FabricaDePagamentoOnline keeps one lazily created instance
 * for BasePagamentoOnline, so later callers reuse the map already built.
 * CrieManipuladorDeWebService then creates a new handler object on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public class FabricaDePagamentoOnline : ManipuladorPagamentoOnline<BasePagamentoOnline>
    {
        /// <summary>
        /// Set by the first ObtenhaInstancia call and returned on every call after that.
        /// </summary>
        private static FabricaDePagamentoOnline _fabricaPagamentoOnline;

        public static FabricaDePagamentoOnline ObtenhaInstancia()
        {
            return _fabricaPagamentoOnline ?? (_fabricaPagamentoOnline = new FabricaDePagamentoOnline());
        }
    }

    public class ManipuladorPagamentoOnline<TBaseRegistroNoWebService>
    {
        protected ManipuladorPagamentoOnline()
        {
            CarregeOsTiposDisponiveis();
        }

        private Dictionary<string, Type> ManipuladorDeApis { get; set; }

        /// <summary>
        /// Creates a new handler on every call, so callers do not share handler state. An unknown
        /// code, a null argument or a failing constructor all come out as one wrapped Exception
        /// with the original as its inner exception.
        /// </summary>
        public TBaseRegistroNoWebService CrieManipuladorDeWebService(IPagamentoOnlineApi pagamentoOnlineApi)
        {
            try
            {
                // For an unregistered code this gives null, and CreateInstance(null) throws inside
                // the try.
                var tipoDoLeitor = ObtenhaTipoDoLeitorDeWebService(pagamentoOnlineApi.CodigoApi);
                return (TBaseRegistroNoWebService)Activator.CreateInstance(tipoDoLeitor);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    "Não foi possível criar um manipulador para " +
                    String.Format(" a API {0} de Pagamento.", pagamentoOnlineApi),
                    ex);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the code has no registered handler.
        /// </summary>
        private Type ObtenhaTipoDoLeitorDeWebService(string codigoApi)
        {
            Type manipulador;
            
            return ManipuladorDeApis.TryGetValue(codigoApi, out manipulador) 
                ? manipulador 
                : null;
        }

        private void CarregeOsTiposDisponiveis()
        {
            ManipuladorDeApis = new Dictionary<string, Type>();

            var assembly = typeof(TBaseRegistroNoWebService).Assembly;

            // Matches only direct subclasses, so a class that derives from a subclass is not
            // registered.
            var tipos = assembly.GetTypes().Where(x => x.BaseType == typeof(TBaseRegistroNoWebService));

            TBaseRegistroNoWebService registradorDoWebService;

            foreach (var tipo in tipos)
            {
                // Each matched type needs a public parameterless constructor, or CreateInstance
                // throws and the constructor of the manipulator fails.
                if (!(Activator.CreateInstance(tipo) is TBaseRegistroNoWebService criadorTemporarioDoWebService))
                {
                    continue;
                }

                registradorDoWebService = criadorTemporarioDoWebService;

                if (!(registradorDoWebService is BaseServicoProcessoOnline processo)) return;
                    
                // Dictionary.Add throws on a repeated key, so two handlers that report the same
                // CodigoApi stop the scan with an ArgumentException.
                ManipuladorDeApis.Add(processo.ProcessoOnlineApi.CodigoApi, tipo);
            }
        }
    }
}
