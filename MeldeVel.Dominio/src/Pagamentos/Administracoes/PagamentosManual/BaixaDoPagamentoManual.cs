/*
 * Holds the parcels being settled together with either a payable or a receivable account.
 * EhRecebimento is true whenever ContaReceber is set, and that choice decides which account
 * DataDeLancamento reads from.
 */
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual
{
    public class BaixaDoPagamentoManual
    {
        public BaixaDoPagamentoManual()
        {
            Parcelas = new List<Parcela>();
        }
        public List<Parcela> Parcelas { get; set; }
        public ContaPagar ContaPagar { get; set; }
        public ContaReceber ContaReceber { get; set; }
        public Boolean EhRecebimento => ContaReceber != null;
        /// <summary>
        /// When ContaReceber is null this reads ContaPagar, so one of the two must be set before
        /// the date is read.
        /// </summary>
        public DateTime DataDeLancamento => EhRecebimento ? ContaReceber.DataLancamento : ContaPagar.DataDeLancamento;
    }
}
