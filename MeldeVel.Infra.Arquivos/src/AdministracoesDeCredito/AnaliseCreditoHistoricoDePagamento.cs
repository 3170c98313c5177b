/*
 * Holds one row of payment-history amounts split by credit category. Identificador keeps the raw
 * integer and IdentificadorEnum is a cast view over it, so setting either one changes both.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoHistoricoDePagamento
    {
        public int Identificador { get; set; }
        /// <summary>
        /// The cast is unchecked, so an integer with no matching enum member still round-trips
        /// unchanged.
        /// </summary>
        public IdentificadorHistoricoPagamentoEnum IdentificadorEnum { get => (IdentificadorHistoricoPagamentoEnum)Identificador; set => Identificador = (int)value; }
        public string Tipo { get; set; }

        public decimal Emprestimos { get; set; }
        public decimal Financiamentos { get; set; }
        public decimal CartoesDeCredito { get; set; }
        public decimal ContasDeConsumo { get; set; }
        public decimal Consorcio { get; set; }
        public decimal OutrasOperacoes { get; set; }
    }
}
