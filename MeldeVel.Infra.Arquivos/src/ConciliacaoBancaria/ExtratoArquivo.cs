/*
 * Reads a bank statement file by choosing the reader whose layout code equals LayoutDeExtrato. It
 * hands that reader this instance as the object to fill, then copies back the file name and the
 * file date. LayoutDeExtrato must be set before LeiaArquivoDeExtrato is called.
 * ListaExtratoTransacao starts empty and has an internal setter, so only code in this assembly can
 * replace it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
    public class ExtratoArquivo : IExtratoArquivo
    {
		public ExtratoArquivo()
        {
            ListaExtratoTransacao = new List<ExtratoTransacao>();
        }

        public string LayoutDeExtrato { get; set; }

        public List<ExtratoTransacao> ListaExtratoTransacao { get; internal set; }
        public string NomeArquivo { get; internal set; }
        public string NomeLocalDoArquivo { get; internal set; }
        public string Banco { get; internal set; }
        public DateTime DataDoArquivo { get; internal set; }
        public string BancoDoContrato { get; set; }
        public decimal SaldoInicial { get; set; }
        public bool ConsideraCodigoOperacaoAoIdentificarConta { get; set; }

        public void LeiaArquivoDeExtrato(string nomeELocalDoArquivo)
        {
            NomeLocalDoArquivo = nomeELocalDoArquivo;
            // This has to run before the read, because it links the reader to this instance
            // through the reader's ExtratoArquivo property.
            ExtratoBaseLeitorDeArquivos layouDeExtrato = ObtenhaLeitorDeArquivoDeDda();
            IExtratoArquivo extratoArquivo = layouDeExtrato.LeiaArquivo(nomeELocalDoArquivo);

            NomeArquivo = Path.GetFileName(nomeELocalDoArquivo);
            // Only the date comes from the reader's result; NomeArquivo above is the bare file
            // name taken from the path.
            DataDoArquivo = extratoArquivo.DataDoArquivo;
        }

        private ExtratoBaseLeitorDeArquivos ObtenhaLeitorDeArquivoDeDda()
        {
            var fabrica = ExtratoFabricaDeLeitoresDeArquivos.ObtenhaInstancia();
            var layoutDeExtrato = new LayoutDeExtrato();
            // If no layout has this code, null is passed on and the factory raises its wrapped
            // exception.
            var layoutDeArquivoNaLista = layoutDeExtrato.ObterTodosOsLayouts().FirstOrDefault(c=>c.CodigoDoLayout == LayoutDeExtrato);
            ExtratoBaseLeitorDeArquivos layouDeArquivoDda = fabrica.CrieManipuladorDeArquivo(layoutDeArquivoNaLista);
            layouDeArquivoDda.ExtratoArquivo = this;

            return layouDeArquivoDda;
        }
    }
}
