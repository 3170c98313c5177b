using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis
{
    /// <summary>
    /// Online DDA query: it picks the bank's query class by CodigoApi on every call and hands
    /// itself to it as the process; the bills found are added to DdaTransacoes.
    /// </summary>
    public class DdaOnline : IDdaOnline
    {
        public DdaOnline()
        {
            DdaTransacoes = new List<DdaTransacao>();
            ParametrosApi = new List<IParametroApi>();
        }

        public string CodigoApi { get; set; }
        public string BancoCodigo { get; set; }
        public string WsUriToken { get; set; }
        public string WsUriRegistro { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ValidadeToken { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        public object Certificado { get; set; }
        public string LayoutCodigo { get; set; }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get; set; }
        public SimulacaoDeApi Simulacao { get; set; }

        public List<DdaTransacao> DdaTransacoes { get; private set; }
        public List<IParametroApi> ParametrosApi { get; set; }
        public string NomeDoArquivo { get; set; }
        public DateTime DataDoArquivo { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public string NrUltimoRegistro { get; set; }
        public IEntidadeBancaria Sacado { get; set; }
        public IIdentificacaoDaContaCorrente ContaSacado { get; set; }

        /// <summary>
        /// The documents are not used: the query reads the payer, account and period of this
        /// object. DdaTransacoes is not cleared here.
        /// </summary>
        public void ProcessarNoWebService(List<IDocumento> documentos, EnumTipoProcessoWebService operacao)
        {
            var processamento = ObtenhaProcessamento();
            processamento.ProcessoWebService = operacao;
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

        /// <summary>
        /// Throws when no query class has this CodigoApi.
        /// </summary>
        private BaseDdaOnline ObtenhaProcessamento()
        {
            var processamento = new DdaOnlineApis().ObterTodosOsProcessamentos()
                .FirstOrDefault(p => p.DdaOnlineApi.CodigoApi == CodigoApi);

            if (processamento == null)
                throw new Exception($"Não foi possível criar um manipulador para a API {CodigoApi} de DDA.");

            // Must be set before ConfigurarSimulacao so the query class sees this object's
            // settings.
            processamento.ProcessoOnline = this;
            processamento.ConfigurarSimulacao(Simulacao);
            return processamento;
        }
    }
}
