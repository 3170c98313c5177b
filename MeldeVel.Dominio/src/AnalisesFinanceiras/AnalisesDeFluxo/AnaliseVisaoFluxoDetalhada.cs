/*
 * Flat record for one line of a detailed cash-flow view, with the account, entry and exit amounts,
 * cash-flow item, project, branch, document, partner and counter-account.
 */
using System;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo
{
    /// <summary>
    /// One line of a detailed analysis: the opening balances first, then each movement, with the
    /// running balance in Acumulado.
    /// </summary>
    public class AnaliseVisaoFluxoDetalhada
    {
        public DateTime Data { get; set; }
        public string IdContaContabilNoSap { get; set; }
        public string ContaContabil { get; set; }
        public string ContaContabilNome { get; set; }
        public decimal Entrada { get; set; }
        public decimal Saida { get; set; }
        /// <summary>
        /// Unlike Entrada and Saida, this value carries over from line to line, so the order of the
        /// lines matters.
        /// </summary>
        public decimal Acumulado { get; set; }
        public int ItemDeFluxo { get; set; }
        public string ItemDeFluxoNome { get; set; }
        public string Projeto { get; set; }
        public string ProjetoNome { get; set; }
        public int FilialCodigo { get; set; }
        public string FilialNome { get; set; }
        /// <summary>
        /// Here TipoFluxo is text and NumeroDocumento a number, the reverse of their types in
        /// AnaliseVisaoFluxo, so values can't be copied across between the two without conversion.
        /// </summary>
        public string TipoFluxo { get; set; }
        public int TipoDocumento { get; set; }
        public int DocumentoId { get; set; }
        public int NumeroDocumento { get; set; }
        public string Documento { get; set; }
        public string CategoriaFinanceira { get; set; }
        public string CategoriaFinanceiraNome { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public string Contrato { get; set; }
        public string ParceiroCnpjCpf { get; set; }
        public string ContaContraPartida { get; set; }
        public string ContaContraPartidaNome { get; set; }
        public string CentroDeCusto { get; set; }
        /// <summary>
        /// Null when the line has no document date.
        /// </summary>
        public DateTime? DataDocumento { get; set; }
    }
}
