/*
 * Flat record for one line of a cash-flow analysis, holding the movement's date and amounts, its
 * accounts, partner, origin document, boleto state, contract, branch, category, project and
 * cash-flow item. All properties are plain and settable except the two descriptions, which are
 * derived from the numeric type codes on each read. The interval fields at the end place the line
 * into day, week, ten-day, fortnight, month, quarter, half-year and year buckets.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo
{
    /// <summary>
    /// One ledger or forecast line of a cash-flow analysis, read by column name from the
    /// repository's query; the interval names (DiaNome ... AnoNome) are filled by the service.
    /// </summary>
    public class AnaliseVisaoFluxo
    {
        public int TipoFluxo { get; set; }
        /// <summary>
        /// Computed on each read from TipoFluxo through the enum's description, so nothing needs to
        /// fill it and setting TipoFluxo changes it at once.
        /// </summary>
        public string TipoFluxoDescricao => ((TipoFluxoFinanceiroEnum)TipoFluxo).GetDescription();
        public int TipoDocumento { get; set; }
        public int DocumentoId { get; set; }
        public string NumeroDocumento { get; set; }
        public DateTime Data { get; set; }
        public int TransacaoId { get; set; }
        public int TransacaoLinha { get; set; }
        public string ContaTransacao { get; set; }
        public string IdContaTransacaoNoSap { get; set; }
        public string ContaTransacaoNome { get; set; }
        public int TipoMovimento { get; set; }
        /// <summary>
        /// Same as TipoFluxoDescricao, derived from TipoMovimento.
        /// </summary>
        public string TipoMovimentoNome => ((TipoMovimentoFluxoFinanceiroEnum)TipoMovimento).GetDescription();
        public decimal Credito { get; set; }
        public decimal Debito { get; set; }
        public decimal Saldo { get; set; }
        public string Conta { get; set; }
        public string IdContaNoSap { get; set; }
        public string ContaNome { get; set; }
        public string ContaContraPartida { get; set; }
        public string ContaContraPartidaNome { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public string ParceiroFantasia { get; set; }
        public string ParceiroCnpjCpf { get; set; }
        public string ObservacaoDiario { get; set; }
        /// <summary>
        /// The Origem fields point to the document and transaction line the movement came from,
        /// separate from the document in TipoDocumento and DocumentoId.
        /// </summary>
        public int TipoDocOrigem { get; set; }
        public int DocOrigemId { get; set; }
        public int DocOrigemSerial { get; set; }
        public int DocOrigemParcela { get; set; }
        public int TransacaoIdOrigem { get; set; }
        public int TransacaoOrigemLinha { get; set; }
        public string ObservacaoOrigem { get; set; }
        public int BoletoStatus { get; set; }
        public string BoletoStatusNome { get; set; }
        public int BoletoSituacao { get; set; }
        public string BoletoSituacaoNome { get; set; }
        public string FormaDePagamento { get; set; }
        public int ContratoId { get; set; }
        public string ContratoNome { get; set; }
        public string Contrato { get; set; }
        public int FilialId { get; set; }
        public string FilialNome { get; set; }
        public string CategoriaFinanceira { get; set; }
        public string CategoriaFinanceiraNome { get; set; }
        public string Projeto { get; set; }
        public string ProjetoNome { get; set; }
        public int ItemFluxoCaixa { get; set; }
        public string ItemFluxoCaixaNome { get; set; }
        public string CentroDeCusto { get; set; }
        /// <summary>
        /// Nullable, unlike Data, so a line can carry a movement date without a document date.
        /// </summary>
        public DateTime? DataDocumento { get; set; }

        public string DiaNome { get; set; }
        public string SemanaNome { get; set; }
        public string DecendioNome { get; set; }
        public string QuizenaNome { get; set; }
        /// <summary>
        /// Month, quarter and half-year are kept both as numbers and as names, while Ano is a
        /// string.
        /// </summary>
        public int Mes { get; set; }
        public string MesNome { get; set; }
        public int Trimestre { get; set; }
        public string TrimestreNome { get; set; }
        public int Semestre { get; set; }
        public string SemestreNome { get; set; }
        public string Ano { get; set; }
        public string AnoNome { get; set; }
    }
}
