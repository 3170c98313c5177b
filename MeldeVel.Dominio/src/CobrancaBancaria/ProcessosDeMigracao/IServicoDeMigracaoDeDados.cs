using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    /// <summary>
    /// Migration of data from an earlier add-on: its processes, the earlier add-on's slips of the
    /// chosen wallets, and their migration into the add-on's slips.
    /// </summary>
    public interface IServicoDeMigracaoDeDados
    {
        List<ProcessoDeMigracao> ObterProcessos();

        void Atualizar(ProcessoDeMigracao processoDeMigracao);

        /// <summary>
        /// The slips of the wallets by status (StatusDeBoletoEnum values) and due date; an empty
        /// status list or date leaves that condition out.
        /// </summary>
        List<BoletoB1Bank> ObterBoletos(List<string> carteiraCodigos, List<int> statusIds, DateTime? vencimentoDe, DateTime? vencimentoAte);

        /// <summary>
        /// Each slip becomes a slip of the contract with the earlier add-on's status and the
        /// process's situation, with a migration row; the settled ones are written off in SAP
        /// when the process says so.
        /// </summary>
        void Migrar(ProcessoDeMigracao processoDeMigracao, ContratoBancario contratoBancario, List<BoletoB1Bank> boletos);
    }
}
