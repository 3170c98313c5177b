/*
 * Rebuilds OrigemDeIntegracaoVanApi on each MontaLista call. It loads the VAN-integrated
 * collection contracts, payment contracts and statement setups, and fetches the VANs they name in
 * a single call. It then drops the inactive VANs and adds one origin for each item whose VAN
 * remains. The list instance is created once and shared with callers, so they must read it after
 * MontaLista, and its contents change on the next call.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Layouts
{
    /// <summary>
    /// Builds, for the automatic run, one origin a day for each collection contract, payment
    /// contract and statement setup integrated with a VAN; the DDA origins are copied from the
    /// payment ones by the service.
    /// </summary>
    public class FabricaDeOrigemIntegracaoVanApi : IFabricaDeOrigemIntegracaoVanApi
    {
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IServicoDeExtratoConfiguracao _servicoDeExtratoConfiguracao;
        private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

        public FabricaDeOrigemIntegracaoVanApi(IServicoDeContratoBancario servicoDeContratoBancario,
                                               IServicoDoContrato servicoDoContrato,
                                               IServicoDeExtratoConfiguracao servicoDeExtratoConfiguracao,
                                               IServicoVanOnlineApi servicoVanOnlineApi,
                                               IEmpresaDoSapConectada empresaDoSapConectada)
        {
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _servicoDoContrato = servicoDoContrato;
            _servicoDeExtratoConfiguracao = servicoDeExtratoConfiguracao;
            _servicoVanOnlineApi = servicoVanOnlineApi;
            _empresaDoSapConectada = empresaDoSapConectada;
            // Created once here; MontaLista only clears and refills this same instance.
            OrigemDeIntegracaoVanApi = new List<OrigemDeIntegracaoVanApi>();
        }

        public List<OrigemDeIntegracaoVanApi> OrigemDeIntegracaoVanApi { get; }

        public void MontaLista()
        {
            // Without this clear, each run would append its origins after those of the previous
            // run.
            OrigemDeIntegracaoVanApi.Clear();

            // Only collection contracts are narrowed to the connected company's CompanyDb; the
            // other two queries take no company.
            var contratosDeCobranca = _servicoDeContratoBancario.ObterIntegradosAVanApi(_empresaDoSapConectada.CompanyDb);
            var contratosDePagamento = _servicoDoContrato.ObterIntegradosAVanApi();
            var extratos = _servicoDeExtratoConfiguracao.ObterIntegradasAVanApi();

            // Distinct keeps one request per VAN: if two contracts and a statement all use VAN 3,
            // code 3 is sent once.
            var codigosDasVans = contratosDeCobranca.Select(c => c.VanApiCodigo)
                                                    .Concat(contratosDePagamento.Select(c => c.VanApiCodigo))
                                                    .Concat(extratos.Select(e => e.VanApiCodigo))
                                                    .Distinct().ToList();
            // Inactive VANs are removed here, and that is what makes Adicionar skip their origins.
            var vans = _servicoVanOnlineApi.ObterPor(codigosDasVans).Where(v => !v.Inativo).ToList();

            // The list order follows these calls: collection origins first, then payment, then
            // statement.
            contratosDeCobranca.ForEach(c => Adicionar(vans, c.VanApiCodigo, ProcessoVanEnum.RetornoCobranca, c));
            contratosDePagamento.ForEach(c => Adicionar(vans, c.VanApiCodigo, ProcessoVanEnum.RetornoPagamento, c));
            extratos.ForEach(e => Adicionar(vans, e.VanApiCodigo, ProcessoVanEnum.RetornoExtrato, e));
        }

        /// <summary>
        /// origemIntegracao is kept as object, so a reader must cast it, according to processoVan,
        /// back to the contract or statement setup it came from.
        /// </summary>
        private void Adicionar(List<VanOnlineApi> vans, int vanApiCodigo, ProcessoVanEnum processoVan, object origemIntegracao)
        {
            // An origin whose VAN is missing or inactive is left out.
            var van = vans.FirstOrDefault(v => v.Id == vanApiCodigo);
            if (van == null)
                return;

            // The initial and final operation dates are both today, a one-day window fixed when
            // the list is built.
            OrigemDeIntegracaoVanApi.Add(new OrigemDeIntegracaoVanApi
            {
                ProcessoVanEnum = processoVan,
                VersaoApi = van.VersaoApi,
                DescricaoApi = van.DescricaoApi,
                UrlProcessoApi = van.UrlProcessoApi,
                VanOnlineApi = van,
                OrigemIntegracao = origemIntegracao,
                DataDeOperacaoInicial = DateTime.Today,
                DataDeOperacaoFinal = DateTime.Today
            });
        }
    }
}
