/*
 * Data classes bound to the renegotiation report. Each RelatorioRenegociacao becomes one
 * data-source row and carries its parcels and proposals as nested lists that the layout reaches
 * through the registered nesting depth. Of the report fields, code reads only LogoEmpresa,
 * AjustarDpiNoPdf and CodigoParceiro, all on the first item: they size Picture1, choose the export
 * path and name the default PDF. The other fields serve the layout's own expressions.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RelatorioRenegociacoes
{
    public class RelatorioRenegociacao
    {
        /// <summary>
        /// Both lists start empty rather than null, so a new instance binds with zero nested rows.
        /// A setter can still replace them.
        /// </summary>
        public RelatorioRenegociacao()
        {
            ParcelaRenegociadas = new List<RelatorioRenegociacaoParcela>();
            Propostas = new List<RelatorioRenegociacaoProposta>();
        }

        public int Codigo { get; set; }
        public int FilialId { get; set; }
        public int EmpresaId { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string EmailEmpresa { get; set; }
        /// <summary>
        /// Appended after the timestamp in the generated PDF file name, and read only from the
        /// first report in the list.
        /// </summary>
        public string CodigoParceiro { get; set; }
        public string NomeParceiro { get; set; }
        public string CnpjCpfParceiro { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataVencimentoProposta { get; set; }
        public string FormaDePagamento { get; set; }
        public int DocumentoId { get; set; }
        public decimal ValorTotalParcelas { get; set; }
        public decimal ValorTotalRenegociado { get; set; }
        public int QuantidadeParcela { get; set; }
        public decimal PercentualTaxa { get; set; }
        public decimal PercentualMulta { get; set; }
        public decimal PercentualJuros { get; set; }
        public decimal PercentualDesconto { get; set; }
        public decimal ValorTotalTaxa { get; set; }
        public decimal ValorTotalMulta { get; set; }
        public decimal ValorTotalJuros { get; set; }
        public decimal ValorTotalDesconto { get; set; }
        public string Observacao { get; set; }
        public int StatusId { get; set; }
        public int QuantidadeAssinaturas { get; set; }
        public int CodigoContaAReceber { get; set; }
        public int ReconciliacaoId { get; set; }
        public string FormaDePagamentoProposta { get; set; }
        public string Comentario { get; set; }
        /// <summary>
        /// Read only from the first report. When true, the whole list is exported through HTML to
        /// PDF and senhaDoPdf is not applied.
        /// </summary>
        public bool AjustarDpiNoPdf { get; set; }
        /// <summary>
        /// Altura and Largura above zero override Picture1's height and width. Only the first
        /// report's logo is used.
        /// </summary>
        public Imagem LogoEmpresa { get; set; }
        public List<RelatorioRenegociacaoParcela> ParcelaRenegociadas { get; set; }
        public List<RelatorioRenegociacaoProposta> Propostas { get; set; }
    }
    /// <summary>
    /// Row type reached only through ParcelaRenegociadas. No method here reads its fields, which
    /// are there for the layout.
    /// </summary>
    public class RelatorioRenegociacaoParcela
    {
        public int Codigo { get; set; }
        public int FilialId { get; set; }
        public string CodigoParceiro { get; set; }
        public string NomeParceiro { get; set; }
        public int TipoDocumento { get; set; }
        public int DocumentoId { get; set; }
        public int SerialDaNf { get; set; }
        public decimal ValorParcela { get; set; }
        public int ParcelaId { get; set; }
        public DateTime DataDocumento { get; set; }
        public DateTime DataVencimento { get; set; }
        public int QuantidadeDiasAtraso { get; set; }
        public decimal ValorTaxa { get; set; }
        public decimal ValorMulta { get; set; }
        public decimal ValorJuros { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorTotalParcela { get; set; }
        public decimal ValorImpostoRetido { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal PercentualTaxa { get; set; }
        public decimal PercentualMulta { get; set; }
        public decimal PercentualJuros { get; set; }
        public decimal PercentualDesconto { get; set; }
        public string LinhaDigitavel { get; set; }
        public string FormaDePagamento { get; set; }
        public int EmpresaId { get; set; }
        public int ContratoId { get; set; }
        public string NossoNumero { get; set; }
    }
    /// <summary>
    /// Row type reached only through Propostas. Its values are used solely by the layout.
    /// </summary>
    public class RelatorioRenegociacaoProposta
    {
        public int Codigo { get; set; }
        public int ParcelaId { get; set; }
        public string ParcelaDesc { get; set; }
        public decimal ValorParcela { get; set; }
        public DateTime DataVencimento { get; set; }
        public string CodigoFormaDePgto { get; set; }
        public int GerarBoleto { get; set; }
    }
}
