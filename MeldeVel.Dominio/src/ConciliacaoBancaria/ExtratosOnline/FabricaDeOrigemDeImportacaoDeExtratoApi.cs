/*
 * Builds a dictionary of online statement import sources by pairing statement configurations
 * flagged ExtratoOnlineApi with the registered API implementations whose CodigoApi equals the
 * configuration's VersaoApi. MontaLista loads every configuration, or only the one whose Id
 * matches the argument, and returns early when none qualify. Otherwise it passes them to
 * MontaOrigemPorWebService, which clears the public dictionary and refills it. Each entry copies
 * bank, credential, token and URL settings from the configuration and holds the matching API
 * object. Callers read OrigemDeImportacaoDeExtratoApi after calling MontaLista, because each
 * rebuild replaces its contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline
{
    public class FabricaDeOrigemDeImportacaoDeExtratoApi : IFabricaDeOrigemDeImportacaoDeExtratoApi
    {
        private readonly IServicoDeExtratoConfiguracao _servicoDeExtratoConfiguracao;
        private readonly IServicoApiDeExtratoBancarioOnline _servicoApiDeExtratoBancarioOnline;

        public FabricaDeOrigemDeImportacaoDeExtratoApi(IServicoDeExtratoConfiguracao servicoDeExtratoConfiguracao,
            IServicoApiDeExtratoBancarioOnline servicoApiDeExtratoBancarioOnline)
        {
            _servicoDeExtratoConfiguracao = servicoDeExtratoConfiguracao;
            _servicoApiDeExtratoBancarioOnline = servicoApiDeExtratoBancarioOnline;
            OrigemDeImportacaoDeExtratoApi = new Dictionary<string, OrigemDeImportacaoDeExtratoApi>();
        }

        /// <summary>
        /// Created empty in the constructor and never reassigned. It is only cleared and refilled,
        /// so a reference a caller holds stays valid across rebuilds.
        /// </summary>
        public Dictionary<string, OrigemDeImportacaoDeExtratoApi> OrigemDeImportacaoDeExtratoApi { get; }

        public void MontaLista(ExtratoConfiguracao extratoConfiguracao = null)
        {
            // Passing a configuration narrows the result to its Id, but the flag ExtratoOnlineApi
            // is still required. A configuration without it yields an empty list.
            var extratoConfiguracaoes = extratoConfiguracao == null
                ? _servicoDeExtratoConfiguracao.ObterTodos(false, false, false, null)
                           .Where(x => x.ExtratoOnlineApi).ToList()
                : _servicoDeExtratoConfiguracao.ObterTodos(false, false, false, null)
                           .Where(x => x.ExtratoOnlineApi && x.Id == extratoConfiguracao.Id).ToList();

            // The early return happens before the Clear call. When nothing qualifies, the
            // dictionary keeps whatever a previous call put in it.
            if (!extratoConfiguracaoes.Any()) return;

            MontaOrigemPorWebService(extratoConfiguracaoes);
        }

        private void MontaOrigemPorWebService(List<ExtratoConfiguracao> extratoConfiguracaoes)
        {
            // The API list is fetched once per rebuild and used both to filter the configurations
            // and to pick each configuration's API.
            var extratoApi = _servicoApiDeExtratoBancarioOnline.ObterTodos();

            OrigemDeImportacaoDeExtratoApi.Clear();

            // A configuration is kept only if its VersaoApi appears among the CodigoApi values of
            // the registered APIs. Configurations naming an unknown API code are skipped silently.
            foreach (var extratoConfiguracao in extratoConfiguracaoes.Where(xc => xc.ExtratoOnlineApi && extratoApi.Select(ap => ap.CodigoApi).ToList().Contains(xc.VersaoApi)))
            {
                // If several APIs share the same CodigoApi, only the first in the list is used.
                var missaoApi = extratoApi.FirstOrDefault(x => x.CodigoApi == extratoConfiguracao.VersaoApi);
                if (missaoApi == null) continue;

                // The key joins bank code, layout and API code with hyphens, so "341", "A" and "X"
                // give "341-A-X". Dictionary.Add throws ArgumentException if two configurations
                // produce the same key.
                OrigemDeImportacaoDeExtratoApi.Add(extratoConfiguracao.BancoCodigo + "-" + extratoConfiguracao.Layout + "-" + missaoApi.CodigoApi,
                    new OrigemDeImportacaoDeExtratoApi
                    {
                        TipoDeComunicacao = missaoApi.TipoDeComunicacao,
                        DescricaoApi = "WebService - " + extratoConfiguracao.BancoNome,
                        ChaveAutenticacao1Api = extratoConfiguracao.ChaveAutenticacao1Api,
                        ChaveAutenticacao2Api = extratoConfiguracao.ChaveAutenticacao2Api,
                        ChaveAutenticacao3Api = extratoConfiguracao.ChaveAutenticacao3Api,
                        BancoNome = extratoConfiguracao.BancoNome,
                        BancoCodigo = extratoConfiguracao.BancoCodigo,
                        CertificadoApi = extratoConfiguracao.CertificadoApi,
                        TokenApi = extratoConfiguracao.TokenApi,
                        UrlProcessoApi = extratoConfiguracao.UrlProcessoApi,
                        VersaoApi = missaoApi.CodigoApi,
                        TipoAmbienteApi = extratoConfiguracao.TipoAmbienteApi,
                        UrlTokenApi = extratoConfiguracao.UrlTokenApi,
                        ValidadeTokenApi = extratoConfiguracao.ValidadeTokenApi,
                        ExtratoBancarioOnlineApi = missaoApi,
                        ExtratoConfiguracao = extratoConfiguracao
                    });
            }
        }
    }

    public class OrigemDeImportacaoDeExtratoApi
    {
        public string BancoCodigo { get; set; }
        public string BancoNome { get; set; }
        public string DescricaoApi { get; set; }
        public int TipoAmbienteApi { get; set; }
        public string VersaoApi { get; set; }
        public string ChaveAutenticacao1Api { get; set; }
        public string ChaveAutenticacao2Api { get; set; }
        public string ChaveAutenticacao3Api { get; set; }
        public string UrlTokenApi { get; set; }
        public string UrlProcessoApi { get; set; }
        public string TokenApi { get; set; }
        public DateTime ValidadeTokenApi { get; set; }
        public int CertificadoApi { get; set; }
        public TipoDeComunicacaoEnum TipoDeComunicacao { get; set; }
        public IExtratoBancarioOnlineApi ExtratoBancarioOnlineApi { get; set; }
        public ExtratoConfiguracao ExtratoConfiguracao { get; set; }
        /// <summary>
        /// The factory does not fill these two dates. They stay at default(DateTime) until a caller
        /// sets them.
        /// </summary>
        public DateTime DataDeOperacaoInicial { get; set; }
        public DateTime DataDeOperacaoFinal { get; set; }
    }
}
