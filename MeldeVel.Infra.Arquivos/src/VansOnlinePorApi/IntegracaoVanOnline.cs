using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    /// <summary>
    /// VAN integration: it picks the VAN's integration class by CodigoApi on every call and hands
    /// itself to it as the process. ArquivosVan carries the files of the request in and the files
    /// sent or fetched out.
    /// </summary>
    public class IntegracaoVanOnline : IIntegracaoVanOnline
    {
        public IntegracaoVanOnline()
        {
            ArquivosVan = new List<ArquivoVan>();
            Contas = new List<IIdentificacaoDaContaCorrente>();
        }

        public string CodigoApi { get; set; }
        public string BancoCodigo { get; set; }
        public string WsUriToken { get; set; }
        public string WsUriRegistro { get; set; }
        public string Token { get; set; }
        public DateTime ValidadeToken { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public object Certificado { get; set; }
        public string LayoutCodigo { get; set; }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get; set; }
        public SimulacaoDeApi Simulacao { get; set; }

        public string Agencia { get; set; }
        public string ContaBancaria { get; set; }
        public ProcessoVanEnum ProcessoVan { get; set; }
        public List<ArquivoVan> ArquivosVan { get; private set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<IIdentificacaoDaContaCorrente> Contas { get; set; }

        /// <summary>
        /// Every document must be an ArquivoVan, or the cast throws; they are added to ArquivosVan,
        /// which the caller clears between runs. Without an operation, ProcessoVan decides it:
        /// sending integrates, returns are fetched, and the resend and backup kinds run their own.
        /// </summary>
        public void ProcessarNoWebService(List<IDocumento> documentos, EnumTipoProcessoWebService operacao = EnumTipoProcessoWebService.NaoInformado)
        {
            documentos.ForEach(d => ArquivosVan.Add((ArquivoVan)d));

            var processamento = ObtenhaProcessamento();
            processamento.ArquivosVan = ArquivosVan;
            processamento.ProcessoWebService = operacao == EnumTipoProcessoWebService.NaoInformado
                ? ObterOperacaoDoProcessoVan()
                : operacao;
            processamento.ProcessarNoWebService();
        }

        public string TestarComunicacaoComWebService()
        {
            return ObtenhaProcessamento().TestarComunicacaoComWebService()?.ToString();
        }

        public string Credenciamento()
        {
            return ObtenhaProcessamento().Credenciamento()?.ToString();
        }

        private EnumTipoProcessoWebService ObterOperacaoDoProcessoVan()
        {
            switch (ProcessoVan)
            {
                case ProcessoVanEnum.EnvioCobranca:
                case ProcessoVanEnum.EnvioPagamento:
                    return EnumTipoProcessoWebService.IntegrarComVanOnline;
                case ProcessoVanEnum.RedisponibilizarDownload:
                    return EnumTipoProcessoWebService.RedisponibilizarDownloadVanOnline;
                case ProcessoVanEnum.ArquivoDoBackup:
                    return EnumTipoProcessoWebService.BaixarArquivoDoBackup;
                default:
                    return EnumTipoProcessoWebService.ConsultarVanOnline;
            }
        }

        /// <summary>
        /// Throws when no integration class has this CodigoApi.
        /// </summary>
        private BaseIntegracaoVanOnline ObtenhaProcessamento()
        {
            var processamento = new IntegracaoVanOnlineApis().ObterTodosOsProcessamentos()
                .FirstOrDefault(p => p.IntegracaoVanOnlineApi.CodigoApi == CodigoApi);

            if (processamento == null)
                throw new Exception($"Não foi possível criar um manipulador para a API {CodigoApi} da VAN.");

            // Must be set before ConfigurarSimulacao so the integration class sees this object's
            // settings.
            processamento.ProcessoOnline = this;
            processamento.ConfigurarSimulacao(Simulacao);
            return processamento;
        }
    }
}
