/*
 * Each entry point first resolves a reader by the layout code and operator code held in the
 * properties, hands it this object and then calls it. LayoutDeConciliacaoDeCartao and Operadora
 * must therefore be set before LeiaRetornoConciliacao or ObterToken runs, along with the
 * connection settings the reader uses. The object itself carries the run's inputs and outputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao
{
    /// <summary>
    /// Reconciliation through an acquirer's web service: hands the run to the reader whose layout
    /// matches LayoutDeConciliacaoDeCartao and Operadora; the reader writes its results back here.
    /// </summary>
    public class ConciliacaoCartaoWebService : IConciliacaoCartaoWebService
    {
        public string LayoutDeConciliacaoDeCartao { get; set; }
        public string Operadora { get; set; }
        public string NomeDoArquivo { get; set; }
        public string PathArquivo { get; set; }
        public DateTime DataEHoraDoArquivo { get; set; }
        public TipoDeConciliacao TipoDeConciliacao { get; set; }
        public TipoDeProcessamentoEnum TipoDeProcessamentoEnum { get; set; }
        public List<TransacaoDeCartao> TransacaoDeCartao { get; set; }
        public string WsUrl { get; set; }
        public string WsUsuario { get; set; }
        public string WsSenha { get; set; }
        public string WsChaveDeAutorizacao { get; set; }
        public DateTime DataDeOperacao { get; set; }
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; set; }
        public TipoDeAutenticacaoGenerico TipoDeAutenticacao { get; set; }
        public string WsAdquirenteId { get; set; }
        public List<string> ContratosAdquirente { get; set; }
        public string CodigoLoja { get; set; }
        public string WsChaveAutorizacaoRawData { get; set; }
        public string WsChaveAutorizacaoEncryptedData { get; set; }
        public bool NaoImportarDetalheDeVenda { get; set; }
        public bool AgruparParcelaLiquidada { get; set; }
        public List<string> JsonRetornoApi { get; set; }
        public List<string> ArquivosImportados { get; set; }

        public ConciliacaoCartaoWebService()
        {
            // Only these two lists start initialized; ContratosAdquirente and ArquivosImportados
            // stay null until assigned.
            TransacaoDeCartao = new List<TransacaoDeCartao>();
            JsonRetornoApi = new List<string>();
        }

        public void LeiaRetornoConciliacao()
        {
            ObtenhaLeitorDeWebService().LeiaRetornoDoWebService();
        }

        public void LeiaRetornoConciliacao(string nomeDoArquivo, Stream conteudo)
        {
            // This overload always throws, because a web-service run has no file content to read.
            throw new NotSupportedException("A leitura pelo conteúdo do arquivo só está disponível para consolidadores de arquivo.");
        }

        public object ObterToken()
        {
            return ObtenhaLeitorDeWebService().ObtenhaToken();
        }

        /// <summary>
        /// Each call builds a new reader of the matching layout, so no state is kept between runs.
        /// </summary>
        private BaseLeitorDeWebService ObtenhaLeitorDeWebService()
        {
            // Scans the assembly of BaseLeitorDeWebService and instantiates every concrete
            // subclass through its parameterless constructor before filtering. Each reader's
            // constructor therefore runs on every call, and a subclass without such a constructor
            // makes Activator throw. If two readers share the same layout and operator codes, the
            // first one enumerated wins.
            var leitor = typeof(BaseLeitorDeWebService).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(BaseLeitorDeWebService)) && !t.IsAbstract)
                .Select(t => (BaseLeitorDeWebService)Activator.CreateInstance(t))
                .FirstOrDefault(l => l.LayoutDeConciliacaoDeCartao.CodigoDoLayout == LayoutDeConciliacaoDeCartao
                                     && l.LayoutDeConciliacaoDeCartao.OperadoraCodigo == Operadora);

            if (leitor == null)
                throw new Exception($"Não foi possível criar um leitor de web service para o layout {LayoutDeConciliacaoDeCartao} da operadora {Operadora} de Conciliação de Cartão.");

            // The reader reaches this object's settings and result lists through this back
            // reference.
            leitor.ConciliacaoDeCartao = this;
            return leitor;
        }
    }
}
