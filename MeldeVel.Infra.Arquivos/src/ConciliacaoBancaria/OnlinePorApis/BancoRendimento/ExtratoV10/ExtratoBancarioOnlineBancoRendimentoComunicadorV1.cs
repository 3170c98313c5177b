/*
 * Fetches a bank statement from the Rendimento web service for a date range. The environment flag
 * selects the homologation client or the production client, and ChaveAutenticacao1 is sent as the
 * key. The call blocks until the reply arrives. Token retrieval is not supported here, so
 * ExecutarRequisicao is the only working entry point.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using RestSharp;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoRendimento.ExtratoV10
{
    public class ExtratoBancarioOnlineBancoRendimentoComunicadorV1 : IExtratoBancarioOnlineComunicador
    {

        /// <summary>
        /// Of the settable properties, only ChaveAutenticacao1 and TipoDeAmbiente are read inside
        /// this class; the rest exist to satisfy IExtratoBancarioOnlineComunicador.
        /// </summary>
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public DataFormat WsFormat => DataFormat.Json;
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public List<ContasApi> ContasApi { get; set; }

        /// <summary>
        /// Always throws, so a caller must not try to obtain a token for this layout.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            throw new NotImplementedException("Metodo Não implementado para esse Layout");
        }

        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {

            // The body must be a Dictionary<string, DateTime> holding both "DataInicial" and
            // "DataFinal"; any other object fails the cast, and a missing key throws.
            var dic = ((Dictionary<string, DateTime>)corpo);
            // Date already yields midnight, so adding a zero TimeSpan leaves it unchanged; for
            // example, 14:30 on a given day becomes 00:00 of that day.
            DateTime dataInicial = dic["DataInicial"].Date.Add(new TimeSpan(0, 0, 0));
            DateTime dataFinal = dic["DataFinal"].Date.Add(new TimeSpan(0, 0, 0));

            // Teste routes to the homologation service contract; every other environment value
            // goes to the production contract.
            if (this.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste)
            {
                using (BancoRendimentoExtratoApiH.ExtratoClient rendimentoHomologacao = new BancoRendimentoExtratoApiH.ExtratoClient())
                {
                    BancoRendimentoExtratoApiH.ConsultaParametroDTO parametro = new BancoRendimentoExtratoApiH.ConsultaParametroDTO()
                    { DataInicial = dataInicial, DataFinal = dataFinal };

                    // The reply is awaited before the client is disposed at the end of the using
                    // block, and the ExtratoDTO itself is returned, as the caller casts it.
                    Task<BancoRendimentoExtratoApiH.ExtratoDTO> retorno = rendimentoHomologacao.ConsultaAsync(parametro, ChaveAutenticacao1);
                    return retorno.GetAwaiter().GetResult();
                }
            }
            else
            {
                using (BancoRendimentoExtratoApi.ExtratoClient rendimento = new BancoRendimentoExtratoApi.ExtratoClient())
                {
                    BancoRendimentoExtratoApi.ConsultaParametroDTO parametro = new BancoRendimentoExtratoApi.ConsultaParametroDTO()
                    { DataInicial = dataInicial, DataFinal = dataFinal };

                    Task<BancoRendimentoExtratoApi.ExtratoDTO> retorno = rendimento.ConsultaAsync(parametro, ChaveAutenticacao1);
                    return retorno.GetAwaiter().GetResult();
                }
            }

        }
    }

}
