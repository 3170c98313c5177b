/*
 * The caller-facing statement request, carrying credentials, environment, date range and accounts.
 * Each public operation builds a fresh bank handler: it looks up the API by CodigoApi in the
 * discovered registry, asks the factory for the matching handler, points the handler back at this
 * object and applies any simulation. ProcessarNoWebService also loads the given documents as
 * transactions and shares that list with the handler before running it.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.Bancos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
    public class ExtratoBancarioOnline : IExtratoBancarioOnline
    {
        public ExtratoBancarioOnline()
        {
            // The list starts empty and has a private setter. Callers add to it only through
            // ProcessarNoWebService.
            ExtratoTransacoes = new List<ExtratoTransacao>();
        }

        public string CodigoApi { get; set; }

        public string BancoCodigo { get; set; }

        public IEntidadeBancaria Cedente { get; set; }

        public string WsUriToken { get; set; }

        public string WsUriRegistro { get; set; }

        public string Token { get; set; }

        public DateTime ValidadeToken { get; set; }

        public string ChaveAutenticacao1 { get; set; }

        public string ChaveAutenticacao2 { get; set; }

        public string ChaveAutenticacao3 { get; set; }

        public List<ExtratoTransacao> ExtratoTransacoes { get; private set; }

        public DateTime DataInicial { get; set; }

        public DateTime DataFinal { get; set; }

        public DateTime DataDoArquivo { get; private set; }

        public string NomeDoArquivo { get; private set; }

        public void PreencherNomeDoArquivo(string nomeDoArquivo)
        {
            NomeDoArquivo = nomeDoArquivo;
        }

        public void PreecherDataDoArquivo(DateTime dataDoArquivo)
        {
            // Only the date part is kept, so 14:30 on some day is stored as midnight of that day.
            DataDoArquivo = dataDoArquivo.Date;
        }

        public List<IParametroApi> ParametrosApi { get; set; }

        public List<ContasApi> ContasApi { get; set; }

        public object Certificado { get; set; }

        public string LayoutCodigo { get; set; }

        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        public List<string> JsonsRetorno { get; set; }

        public TipoCredenciamentoApiEnum TipoCredenciamento { get; set; }

        public SimulacaoDeApi Simulacao { get; set; }

        public void ProcessarNoWebService(List<Infra.Arquivos.ProcessamentoOnline.IDocumento> documentosCobranca, Infra.Arquivos.ProcessamentoOnline.EnumTipoProcessoWebService processoWebService)
        {
            // Each document is cast to ExtratoTransacao, so any other IDocumento type throws
            // InvalidCastException. Repeated calls append to the list and keep duplicates.
            documentosCobranca.ForEach(f => ExtratoTransacoes.Add((ExtratoTransacao)f));

            var processador = ObtenhaRegistradorDePagamento();

            // The handler receives this same list instance, not a copy.
            processador.ExtratoTransacoes = this.ExtratoTransacoes;

            processador.ProcessoWebService = processoWebService;

            processador.ProcessarNoWebService();
        }

        private BaseExtratoBancarioOnline ObtenhaRegistradorDePagamento()
        {
            var fabrica = FabricaDeExtratoBancarioOnline.ObtenhaInstancia();
            var apis = new ExtratoBancarioOnlineApis();
            // FirstOrDefault returns null for an unknown code. The factory then throws while it
            // reads CodigoApi and wraps that error in its own exception.
            var extratoBancarioOnlineApi = apis.ObterTodasAsApis().FirstOrDefault(f => f.CodigoApi == CodigoApi);
            var webService = fabrica.CrieManipuladorDeWebService(extratoBancarioOnlineApi);
            // Pointing the handler back at this object lets it read the credentials, dates and
            // accounts held here.
            webService.ProcessoOnline = this;
            // Simulation must be configured after ProcessoOnline is set and before any web service
            // call.
            webService.ConfigurarSimulacao(Simulacao);

            return webService;
        }

        public string TestarComunicacaoComWebService()
        {
            var registradorPagamento = ObtenhaRegistradorDePagamento();

            return registradorPagamento.TestarComunicacaoComWebService().ToString();
        }

        public string Credenciamento()
        {
            var processador = ObtenhaRegistradorDePagamento();

            return processador.Credenciamento().ToString();
        }
    }

}
