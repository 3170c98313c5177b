/*
 * Contract, purpose and date are taken from here unless a flag overrides them.
 * PagarNoContratoPadraoDaFilial swaps in each branch's default contract and that bank's purpose.
 * PagarNaDataDeVencimentoDaParcela uses each instalment's due date, moved to the next business
 * day.
 */
using System;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    /// <summary>
    /// What the user chooses before transfers to customers are generated from their instalments.
    /// </summary>
    public class ParametrosTransferenciaParaCliente
    {
        public int ContratoCodigo { get; set; }
        public ContratoBancarioDePagamento Contrato { get; set; }
        public FinalidadeDocOuTed FinalidadeDocOuTed { get; set; }
        /// <summary>
        /// Read only when FinalidadeDocOuTed is null.
        /// </summary>
        public string CodigoFinalidadeDocOuTed { get; set; }
        public int ItemDeFormulario { get; set; }
        public DateTime DataDaTransferencia { get; set; }
        public bool PagarNoContratoPadraoDaFilial { get; set; }
        public bool PagarNaDataDeVencimentoDaParcela { get; set; }
    }
}
