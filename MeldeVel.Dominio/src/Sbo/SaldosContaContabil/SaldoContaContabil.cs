/*
 * Holds one ledger account's balance (Saldo) on DataSaldo for a branch, as a plain object with no
 * table mapping attributes.
 */
using System;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil
{
    public class SaldoContaContabil
    {
        public string IdContaTransacaoNoSap { get; set; }

        public string Conta { get; set; }

        public string ContaNome { get; set; }

        public bool ContaCaixa { get; set; }

        public decimal Saldo { get; set; }

        public DateTime DataSaldo { get; set; }

        public int FilialId { get; set; }
    }
}
