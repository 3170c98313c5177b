/*
 * Shapes one successful statement page read by Newtonsoft.Json, which matches properties by name.
 * The paging counters come with the list of entries. Only numeroPaginaProximo drives the next
 * request, and a value of 0 ends the loop. Each ListaLancamento becomes one ExtratoTransacao.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV20.Retorno
{
    public class RetornoSucessoBeldeLorExtratoV2
    {
        public int numeroPaginaAtual { get; set; }
        public int quantidadeRegistroPaginaAtual { get; set; }
        public int numeroPaginaAnterior { get; set; }
        /// <summary>
        /// Parsed as an int, so a missing value becomes 0, which the caller treats as the last
        /// page.
        /// </summary>
        public int numeroPaginaProximo { get; set; }
        public int quantidadeTotalPagina { get; set; }
        public int quantidadeTotalRegistro { get; set; }
        public List<ListaLancamento> listaLancamento { get; set; }
    }

    public class ListaLancamento
    {
        public string indicadorTipoLancamento { get; set; }
		/// <summary>
		/// Digits in ddMMyyyy order; a seven-digit value is left-padded with a zero before parsing.
		/// </summary>
		public string dataLancamento { get; set; }
		public string dataMovimento { get; set; }
		public int codigoAgenciaOrigem { get; set; }
		public int numeroLote { get; set; }
		public string numeroDocumento { get; set; }
		public string codigoHistorico { get; set; }
		public string textoDescricaoHistorico { get; set; }
		public string textoDescricaoSubHistorico { get; set; }
		public decimal valorLancamento { get; set; }
		/// <summary>
		/// "D" marks a debit; any other non-empty value is treated as a credit, and an empty one as
		/// not informed.
		/// </summary>
		public string indicadorSinalLancamento { get; set; }
		public string textoInformacaoComplementar { get; set; }
		public string numeroCpfCnpjContrapartida { get; set; }
		public string indicadorTipoPessoaContrapartida { get; set; }
		public int codigoBancoContrapartida { get; set; }
		public int codigoAgenciaContrapartida { get; set; }
        public string numeroContaContrapartida { get; set; }
        public string textoDvContaContrapartida { get; set; }
    }
};
