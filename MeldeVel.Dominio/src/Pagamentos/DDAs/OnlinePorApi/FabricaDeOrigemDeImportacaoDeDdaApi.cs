/*
 * Builds the set of DDA web-service import sources from payment contracts flagged for online API
 * use. MontaLista empties the shared dictionary and picks either every flagged contract or only
 * the one whose code matches a given contract. MontaOrigemPorWebService then loads the known APIs
 * and the contracts' branches once each. It adds at most one entry per key for each contract whose
 * API version is known, keyed by bank, API code and, when found, company name. Callers read the
 * result through the OrigemDeImportacaoDeDdaApi property after calling MontaLista.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;

namespace MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi
{
    public class FabricaDeOrigemDeImportacaoDeDdaApi : IFabricaDeOrigemDeImportacaoDeDdaApi
    {
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IServicoApiDeDdaOnline _servicoApiDeDdaOnline;
        private readonly IServicoDeFilial _servicoDeFilial;

        public FabricaDeOrigemDeImportacaoDeDdaApi(IServicoDoContrato servicoDoContrato, IServicoApiDeDdaOnline servicoApiDeDdaOnline, IServicoDeFilial servicoDeFilial)
        {
            _servicoDoContrato = servicoDoContrato;
            _servicoApiDeDdaOnline = servicoApiDeDdaOnline;
            _servicoDeFilial = servicoDeFilial;
            // The dictionary is created once and reused; MontaLista clears it rather than
            // replacing it, so a reference a caller already holds sees each rebuild.
            OrigemDeImportacaoDeDdaApi = new Dictionary<string, OrigemDeImportacaoDeDdaApi>();
        }

        public Dictionary<string, OrigemDeImportacaoDeDdaApi> OrigemDeImportacaoDeDdaApi { get; }

        /// <summary>
        /// When a contract is given, only its Codigo is used, and a match still needs DdaOnlineApi,
        /// so an unflagged contract leaves the dictionary empty.
        /// </summary>
        public void MontaLista(ContratoBancarioDePagamento contrato = null)
        {
            // Clearing first stops entries from an earlier call surviving when the new selection
            // is narrower or empty.
            OrigemDeImportacaoDeDdaApi.Clear();

            var contratos = contrato == null
                                ? _servicoDoContrato.ObterTodos().Where(x => x.DdaOnlineApi).ToList()
                                : _servicoDoContrato.ObterTodos().Where(x => x.DdaOnlineApi && x.Codigo == contrato.Codigo).ToList();

            // The method returns with the dictionary already emptied, so when no contract is found
            // there are no sources.
            if (!contratos.Any()) return;

            MontaOrigemPorWebService(contratos);
        }

        private void MontaOrigemPorWebService(List<ContratoBancarioDePagamento> contratos)
        {
            var ddaApis = _servicoApiDeDdaOnline.ObterTodos();
            // Grouping by CodigoDaFilial gives distinct branch codes, so two contracts of branch 5
            // request branch 5 only once in the single ObterPor call.
            var codigosDeFilial = contratos.GroupBy(x => x.CodigoDaFilial).Select(x => x.Key).ToList();
            var filiais = _servicoDeFilial.ObterPor(codigosDeFilial);

            // Only contracts whose DdaVersaoApi equals some API's CodigoApi go on; the rest are
            // skipped without notice.
            foreach (var contrato in contratos.Where(xc => xc.DdaOnlineApi && ddaApis.Select(ap => ap.CodigoApi).ToList().Contains(xc.DdaVersaoApi)))
            {
                var ddaOnlineApi = ddaApis.FirstOrDefault(x => x.CodigoApi == contrato.DdaVersaoApi);

                if (ddaOnlineApi == null) continue;

                // When a branch is missing from the lookup, filialDoContrato is null, and both the
                // key and the description drop the company suffix.
                var filialDoContrato = filiais.FirstOrDefault(f => f.Codigo == contrato.CodigoDaFilial);

                // For example, bank "001", API code "V2" and company "Alfa" give the key "001-V2 -
                // [Alfa]"; with no branch the key is "001-V2".
                var chaveDaOrigem = filialDoContrato != null
                                        ? contrato.CodigoDoBanco + "-" + ddaOnlineApi.CodigoApi + " - [" + filialDoContrato.NomeDaEmpresa + "]"
                                        : contrato.CodigoDoBanco + "-" + ddaOnlineApi.CodigoApi;

                var descricaoPara = filialDoContrato != null
                                        ? "WebService - " + ddaOnlineApi.BancoCodigo + " - " + ddaOnlineApi.DescricaoApi + " - [" + filialDoContrato.NomeDaEmpresa + "]"
                                        : "WebService - " + ddaOnlineApi.BancoCodigo + " - " + ddaOnlineApi.DescricaoApi;

                // A contract that yields an existing key is skipped, so the first one processed
                // keeps its credentials and token; a later contract for the same bank, API and
                // company is never used.
                if (OrigemDeImportacaoDeDdaApi.Keys.Contains(chaveDaOrigem)) continue;

                // DataVencimentoInicial and DataVencimentoFinal are not set here and stay at
                // DateTime's default until a caller fills them.
                OrigemDeImportacaoDeDdaApi.Add(chaveDaOrigem, new OrigemDeImportacaoDeDdaApi
                                                              {
                                                                  TipoDeComunicacao = ddaOnlineApi.TipoDeComunicacaoEnum,
                                                                  DescricaoApi = descricaoPara,
                                                                  ChaveAutenticacao1Api = contrato.DdaChaveAutenticacao1Api,
                                                                  ChaveAutenticacao2Api = contrato.DdaChaveAutenticacao2Api,
                                                                  ChaveAutenticacao3Api = contrato.DdaChaveAutenticacao3Api,
                                                                  BancoNome = ddaOnlineApi.DescricaoApi,
                                                                  BancoCodigo = contrato.CodigoDoBanco,
                                                                  CertificadoApi = contrato.DdaCertificadoApi,
                                                                  TokenApi = contrato.DdaTokenApi,
                                                                  UrlProcessoApi = contrato.DdaUrlProcessoApi,
                                                                  VersaoApi = ddaOnlineApi.CodigoApi,
                                                                  TipoAmbienteApi = contrato.DdaTipoAmbienteApi,
                                                                  UrlTokenApi = contrato.DdaUrlTokenApi,
                                                                  ValidadeTokenApi = contrato.DdaValidadeTokenApi,
                                                                  DdaOnlineApi = ddaOnlineApi,
                                                                  Contrato = contrato,
                                                                  NrUltimoRegistro = contrato.DdaNrUltimoRegistroApi
                                                              });
            }
        }
    }
}
