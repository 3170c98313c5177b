/*
 * Maps API codes to concrete handler types and builds handlers on demand. The protected
 * constructor scans the assembly declaring TBaseRegistroNoWebService for types whose direct base
 * is that type. It creates one instance of each to read its ProcessoOnlineApi.CodigoApi and stores
 * the code-to-type pair in ManipuladorDeApis. CrieManipuladorDeWebService later looks up a code
 * and creates a new instance of the matching type, wrapping any failure in one exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
    public class ManipuladorRegistroOnlineCobranca<TBaseRegistroNoWebService>
    {
        protected ManipuladorRegistroOnlineCobranca()
        {
            CarregeOsTiposDisponiveis();
        }
        Dictionary<string, Type> ManipuladorDeApis { get; set; }

        public TBaseRegistroNoWebService CrieManipuladorDeWebService(IRegistroOnlineCobrancaApi registroBoletoApi)
        {
            try
            {
                // An unregistered code gives a null type, so CreateInstance throws
                // ArgumentNullException and the catch wraps it, with the API object in the
                // message.
                var tipoDoLeitor = ObtenhaTipoDoLeitorDeWebService(registroBoletoApi.CodigoApi);
                return (TBaseRegistroNoWebService)Activator.CreateInstance(tipoDoLeitor);
            }
            catch (Exception ex)
            {
                throw new Exception($"Não foi possível criar um manipulador de arquivos " +
                    string.Format(" para o layout {0} de Conciliação de Cartão.",
                    registroBoletoApi),
                    ex);
            }
        }
        private Type ObtenhaTipoDoLeitorDeWebService(string codigoApi)
        {
            Type tipo;
            // An absent code returns null rather than throwing, but a null code makes TryGetValue
            // throw ArgumentNullException.
            return ManipuladorDeApis.TryGetValue(codigoApi, out tipo) ? tipo : null;
        }
        private void CarregeOsTiposDisponiveis()
        {
            ManipuladorDeApis = new Dictionary<string, Type>();
            var assembly = typeof(TBaseRegistroNoWebService).Assembly;
            // Only direct subclasses match, so a class deriving from one of them is not
            // registered.
            var tipos = assembly
                .GetTypes()
                .Where(c => c.BaseType == typeof(TBaseRegistroNoWebService));
            TBaseRegistroNoWebService instancia;

            foreach (var tipoApi in tipos)
            {
                var objetoDaInstancia = Activator.CreateInstance(tipoApi);
                if (!(objetoDaInstancia is TBaseRegistroNoWebService))
                    continue;

                instancia = (TBaseRegistroNoWebService)objetoDaInstancia;

                if (!(instancia is BaseServicoProcessoOnline baseRegistroBoletoApi))
                    return;

                // Add throws on a repeated key, so two handlers reporting the same CodigoApi make
                // construction fail.
                ManipuladorDeApis.Add(baseRegistroBoletoApi.ProcessoOnlineApi.CodigoApi, tipoApi);
            }
        }
    }
}
