/*
 * Carries the header fields and transaction list of one credit-administration file, and hands the
 * actual reading or writing to a handler chosen by LayoutRemessa. Both public operations find the
 * layout whose CodigoDoLayout equals LayoutRemessa and get a handler for it from a shared factory
 * instance. They then give the handler this object through its AdministracaoCredito property, so
 * the handler reads and fills this instance's properties. LayoutRemessa therefore has to be set
 * before either call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AdministracaoCredito : IAdministracaoCredito
    {
        public AdministracaoCredito()
        {
            // The list starts empty rather than null, so code that fills or reads transactions can
            // add to it directly.
            TransacoesAnaliseCredito = new List<TransacaoAnaliseCredito>();
        }

        public string NomeArquivo { get; set; }
        public DateTime DataDoArquivo { get; set; }
        public string LayoutRemessa { get; set; }
        public int CodigoConvenio { get; set; }
        public string OutrasInformacoes1 { get; set; }
        public string OutrasInformacoes2 { get; set; }
        public string OutrasInformacoes3 { get; set; }
        public DateTime DataGeracao { get; set; }
        public DateTime DataInicioPeriodo { get; set; }
        public DateTime DataFimPeriodo { get; set; }
        public int NumeroRemessa { get; set; }
        public int Periodicidade { get; set; }
        public bool GerarRegistroComplementar { get; set; }
        public int SequenciaArquivo { get; set; }
        public List<TransacaoAnaliseCredito> TransacoesAnaliseCredito { get; set; }
        public Bancos.IEntidadeBancaria Cedente { get; set; }
        public Bancos.IIdentificacaoDaContaCorrente ContaCedente { get; set; }

        /// <summary>
        /// Reads a return file through the layout's reader. Apart from whatever the reader writes
        /// into this instance, only the bare file name and the file date from the reader's result
        /// are copied here.
        /// </summary>
        public void LeiaArquivoDeRetorno(string nomeELocalDoArquivo, Action<int, int, string> progresso = null)
        {
            var baseLeitorDeArquivosAdminCredito = ObtenhaLeitorDeArquivo();
            var administracaoCredito = baseLeitorDeArquivosAdminCredito.LeiaArquivo(nomeELocalDoArquivo, progresso);

            // Path.GetFileName keeps only the name part and drops the directory.
            NomeArquivo = Path.GetFileName(nomeELocalDoArquivo);
            DataDoArquivo = administracaoCredito.DataDoArquivo;
        }

        public void GeraArquivoDeRemessa(string nomeELocalDoArquivo)
        {
            var baseGerarArquivoRemessaAdminCredito = ObtenhaGeradorDeArquivoDeRemessa();
            baseGerarArquivoRemessaAdminCredito.GereArquivo(nomeELocalDoArquivo);
        }

        private BaseLeitorDeArquivosAdminCredito ObtenhaLeitorDeArquivo()
        {
            var leitoresDeArquivosAdminCredito = LeitoresDeArquivosAdminCredito.ObtenhaInstancia();
            var layoutsDeAdminCredito = new LayoutsDeAdminCredito();

            // If no layout matches LayoutRemessa, FirstOrDefault yields null, and that null is
            // what the factory receives.
            var layout = layoutsDeAdminCredito.ObterTodosOsLayouts()
                .FirstOrDefault(c => c.CodigoDoLayout == LayoutRemessa);

            var baseLeitorDeArquivosAdminCredito = leitoresDeArquivosAdminCredito.CrieManipuladorDeArquivo(layout);
            baseLeitorDeArquivosAdminCredito.AdministracaoCredito = this;
            return baseLeitorDeArquivosAdminCredito;
        }

        private BaseGerarArquivoRemessaAdminCredito ObtenhaGeradorDeArquivoDeRemessa()
        {
            var remessaDeAdminCredito = RemessaDeAdminCredito.ObtenhaInstancia();
            var layoutsDeAdminCredito = new LayoutsDeAdminCredito();

            var layout = layoutsDeAdminCredito
                .ObterTodosOsLayouts()
                .FirstOrDefault(c => c.CodigoDoLayout == LayoutRemessa);

            var baseGerarArquivoRemessaAdminCredito = remessaDeAdminCredito
                .CrieManipuladorDeArquivo(layout);

            baseGerarArquivoRemessaAdminCredito.AdministracaoCredito = this;
            return baseGerarArquivoRemessaAdminCredito;
        }
    }
}
