/*
 * Settings for a batch transfer, held as plain settable properties with no checks of their own.
 * TipoDeTransferencia keeps the type as an int, and TipoDeTransferenciaEnum reads and writes that
 * same int.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    public class ParametroDaTransferenciaEmLote
    {
        public bool AgrupaPorParceiro { get; set; }
        public MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento Contrato { get; set; }
        public DateTime DataDaTransferencia { get; set; }
        public MeldeVel.Dominio.Pagamentos.Bancos.FinalidadeDocOuTed FinalidadeDocOuTed { get; set; }
        public int ItemDeFormulario { get; set; }
        public bool PagarNaDataVencimentoDaPacela { get; set; }
        public bool PagarNoContratoPadraoDaFilial { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public string Projeto { get; set; }
        public bool RestringirProjeto { get; set; }
        public decimal TaxaAntecipacao { get; set; }
        public int TipoDeTransferencia { get; set; }

        /// <summary>
        /// Typed view over TipoDeTransferencia.
        /// </summary>
        public MeldeVel.Dominio.Pagamentos.Enums.TipoTransferenciaPadraoEnum TipoDeTransferenciaEnum
        {
            // The cast is unchecked, so a number with no member in the enum comes back as is and
            // is written back unchanged.
            get => (MeldeVel.Dominio.Pagamentos.Enums.TipoTransferenciaPadraoEnum)TipoDeTransferencia;
            set => TipoDeTransferencia = (int)value;
        }
    }
}
