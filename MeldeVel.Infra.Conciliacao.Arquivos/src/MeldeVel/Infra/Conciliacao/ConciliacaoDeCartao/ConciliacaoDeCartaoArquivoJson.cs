/*
 * Reads a card reconciliation return file in JSON, from a path or a stream, by choosing a JSON
 * reader that matches its layout and operator. If no layout code is set yet, the JSON layout
 * identifier derives LayoutDeConciliacaoDeCartao and Operadora from the path, or from the name and
 * content. That pair picks the layout from the layout service, and the JSON reader factory builds
 * the reader. The reader gets this object as ConciliacaoDeCartao before it reads the whole text
 * and converts it. The file name is recorded after a successful read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Conciliacao.Arquivos;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
    public class ConciliacaoDeCartaoArquivoJson : IConciliacaoCartaoArquivoJson, IConciliacaoCartao
    {
        /// <summary>
        /// Gives the full layout list that ObtenhaLeitorDeArquivoDeRetorno filters.
        /// </summary>
        private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;
        /// <summary>
        /// JSON-specific identifier, used either with a path or with a name and a stream.
        /// </summary>
        private readonly IConciliacaoDeCartaoIdentificaLayoutJson _conciliacaoDeCartaoIdentificaLayoutJson;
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

        public ConciliacaoDeCartaoArquivoJson(IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao,
                                              IConciliacaoDeCartaoIdentificaLayoutJson conciliacaoDeCartaoIdentificaLayoutJson)
        {
            // Creates an empty list up front, so TransacaoDeCartao is not null right after
            // construction.
            TransacaoDeCartao = new List<TransacaoDeCartao>();
            _servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
            _conciliacaoDeCartaoIdentificaLayoutJson = conciliacaoDeCartaoIdentificaLayoutJson;
        }

        public void LeiaRetornoConciliacao()
        {
            // Layout identification, when needed, happens inside ObtenhaLeitorDeArquivoDeRetorno
            // from PathArquivo, so PathArquivo must be set first; the reader's result is
            // discarded.
            ObtenhaLeitorDeArquivoDeRetorno().LeiaArquivoDeRetorno(PathArquivo);

            ObterNomeDoArquivo();
        }

        public void LeiaRetornoConciliacao(string nomeDoArquivo, Stream conteudo)
        {
            // Identification from the stream comes first, because the later lookup would otherwise
            // use PathArquivo. The reader's stream read rewinds the content to position 0, so
            // identification may leave the stream at any position.
            if (LayoutDeConciliacaoDeCartao == null)
            {
                ILayoutDeConciliacaoDeCartao ILayout = _conciliacaoDeCartaoIdentificaLayoutJson.IdentiLayoutDeConciliacaoDeCartao(nomeDoArquivo, conteudo);
                LayoutDeConciliacaoDeCartao = ILayout.CodigoDoLayout;
                Operadora = ILayout.OperadoraCodigo;
            }
            ObtenhaLeitorDeArquivoDeRetorno().LeiaArquivoDeRetorno(nomeDoArquivo, conteudo);

            // Set after the read, so it stays unchanged if reading throws.
            NomeDoArquivo = Path.GetFileName(nomeDoArquivo);
        }

        private void ObterNomeDoArquivo()
        {
            // FileInfo.Name gives the last path part, as Path.GetFileName does in the stream
            // overload.
            NomeDoArquivo = new FileInfo(PathArquivo).Name;
        }

        /// <summary>
        /// A file is read with no credential, so there is no token to give.
        /// </summary>
        public object ObterToken()
        {
            return null;
        }

        public BaseLeitorDeArquivosConciliacaoDeCartaoJson ObtenhaLeitorDeArquivoDeRetorno()
        {
            FabricaDeLeitoresDeArquivoConciliacaoDeCartaoJson fabrica = FabricaDeLeitoresDeArquivoConciliacaoDeCartaoJson.ObtenhaInstancia();
            if (LayoutDeConciliacaoDeCartao == null)
            {
                ILayoutDeConciliacaoDeCartao ILayout =
                    _conciliacaoDeCartaoIdentificaLayoutJson.IdentiLayoutDeConciliacaoDeCartao(PathArquivo);
                LayoutDeConciliacaoDeCartao = ILayout.CodigoDoLayout;
                Operadora = ILayout.OperadoraCodigo;
            }
            List<ILayoutDeConciliacaoDeCartao> ilayouts = _servicoDeLayoutDeConciliacaoDeCartao.ObterTodosLayouts();
            // Matches on both code and operator and takes the first hit; if nothing matches, null
            // is passed to the factory.
            var layout = ilayouts.FirstOrDefault(c => c.CodigoDoLayout == LayoutDeConciliacaoDeCartao && c.OperadoraCodigo == Operadora);
            BaseLeitorDeArquivosConciliacaoDeCartaoJson baseLeitorDeArquivosConciliacaoDeCartao = fabrica.CrieManipuladorDeArquivo(layout);
            baseLeitorDeArquivosConciliacaoDeCartao.ConciliacaoDeCartao = this;
            return baseLeitorDeArquivosConciliacaoDeCartao;
        }
    }
}
