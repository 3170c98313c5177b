/*
 * Reads a card reconciliation return file, from a path or a stream, by choosing a fixed-layout
 * reader for its layout and operator. When no layout code is set, the identifier service works it
 * out from the path or the content and fills LayoutDeConciliacaoDeCartao and Operadora. That pair
 * selects a layout from the full layout list. The reader factory builds a reader for it, and the
 * reader is given this object as its ConciliacaoDeCartao before reading. NomeDoArquivo is set only
 * after the read returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Conciliacao.Arquivos;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
    public class ConciliacaoDeCartaoAquivo : IConciliacaoCartaoArquivo, IConciliacaoCartao
    {
        /// <summary>
        /// Source of every known layout, searched by layout code and operator.
        /// </summary>
        private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;
        /// <summary>
        /// Works out the layout either from a file path or from a name and a stream.
        /// </summary>
        private readonly IConciliacaoDeCartaoIdentificaLayout _conciliacaoDeCartaoIdentificaLayout;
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

        public ConciliacaoDeCartaoAquivo(IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao,
                                         IConciliacaoDeCartaoIdentificaLayout conciliacaoDeCartaoIdentificaLayout)
        {
            // Starts as an empty list, so it is not null after construction.
            TransacaoDeCartao = new List<TransacaoDeCartao>();
            _servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
            _conciliacaoDeCartaoIdentificaLayout = conciliacaoDeCartaoIdentificaLayout;
        }

        public void LeiaRetornoConciliacao()
        {
            // The reader's return value is not kept here; the reader gets this object through
            // ConciliacaoDeCartao.
            ObtenhaLeitorDeArquivoDeRetorno().LeiaArquivoDeRetorno(PathArquivo);

            ObterNomeDoArquivo();
        }

        public void LeiaRetornoConciliacao(string nomeDoArquivo, Stream conteudo)
        {
            // Identifying here, from the name and the stream, stops
            // ObtenhaLeitorDeArquivoDeRetorno from falling back to PathArquivo, which a stream
            // read may leave unset.
            if (LayoutDeConciliacaoDeCartao == null)
            {
                ILayoutDeConciliacaoDeCartao ILayout = _conciliacaoDeCartaoIdentificaLayout.IdentiLayoutDeConciliacaoDeCartao(nomeDoArquivo, conteudo);
                LayoutDeConciliacaoDeCartao = ILayout.CodigoDoLayout;
                Operadora = ILayout.OperadoraCodigo;
            }
            ObtenhaLeitorDeArquivoDeRetorno().LeiaArquivoDeRetorno(nomeDoArquivo, conteudo);

            // Stores only the name part, so "in/ret.txt" becomes "ret.txt".
            NomeDoArquivo = Path.GetFileName(nomeDoArquivo);
        }

        private void ObterNomeDoArquivo()
        {
            NomeDoArquivo = new FileInfo(PathArquivo).Name;
        }

        /// <summary>
        /// A file is read with no credential, so there is no token to give.
        /// </summary>
        public object ObterToken()
        {
            return null;
        }

        public BaseLeitorDeArquivosConciliacaoDeCartao ObtenhaLeitorDeArquivoDeRetorno()
        {
            FabricaDeLeitoresDeArquivoConciliacaoDeCartao fabrica = FabricaDeLeitoresDeArquivoConciliacaoDeCartao.ObtenhaInstancia();
            if (LayoutDeConciliacaoDeCartao == null)
            {
                ILayoutDeConciliacaoDeCartao ILayout =
                    _conciliacaoDeCartaoIdentificaLayout.IdentiLayoutDeConciliacaoDeCartao(PathArquivo);
                LayoutDeConciliacaoDeCartao = ILayout.CodigoDoLayout;
                Operadora = ILayout.OperadoraCodigo;
            }
            List<ILayoutDeConciliacaoDeCartao> ilayouts = _servicoDeLayoutDeConciliacaoDeCartao.ObterTodosLayouts();
            // Both the layout code and the operator must match. With several matches the first in
            // the list is used; with none, layout is null.
            var layout = ilayouts.FirstOrDefault(c => c.CodigoDoLayout == LayoutDeConciliacaoDeCartao && c.OperadoraCodigo == Operadora);
            BaseLeitorDeArquivosConciliacaoDeCartao baseLeitorDeArquivosConciliacaoDeCartao = fabrica.CrieManipuladorDeArquivo(layout);
            // Links the reader back to this object through the ConciliacaoDeCartao property it
            // inherits.
            baseLeitorDeArquivosConciliacaoDeCartao.ConciliacaoDeCartao = this;
            return baseLeitorDeArquivosConciliacaoDeCartao;
        }
    }
}
