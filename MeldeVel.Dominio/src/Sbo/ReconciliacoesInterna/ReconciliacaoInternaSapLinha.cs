/*
 * One reconciled line: a transaction number and line id, a posting date, an amount as double, and
 * a debit or credit side taken from TipoDebitoCreditoEnum.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using System;

namespace MeldeVel.Dominio.Sbo.ReconciliacoesInterna
{
    public class ReconciliacaoInternaSapLinha
    {
        public int NumeroTransacao { get; set; }

        public DateTime DataLancamento { get; set; }

        public double ValorConciliacao { get; set; }

        public TipoDebitoCreditoEnum DebitoCreditoEnum { get; set; }

        public int TrasacaoIdLinha { get; set; }
    }
}
