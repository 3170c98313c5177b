/*
 * Plain in-memory model of an internal reconciliation, holding its type, number, date, account and
 * branch, plus a line list that the constructor creates empty so callers can add lines directly.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;

namespace MeldeVel.Dominio.Sbo.ReconciliacoesInterna
{
    public class ReconciliacaoInternaSap
    {
        public ReconciliacaoInternaSap()
        {
            Linhas = new List<ReconciliacaoInternaSapLinha>();
        }

        public int Tipo { get; set; }

        /// <summary>
        /// Reads and writes through Tipo with an unchecked cast, so the two always agree and
        /// out-of-range ints pass through unchanged.
        /// </summary>
        public TipoReconcilicaoInternaEnum TipoEnum
        {
            get => (TipoReconcilicaoInternaEnum)Tipo;
            set => Tipo = (int)value;
        }

        public int Numero { get; set; }

        public DateTime DataReconciliacao { get; set; }

        public List<ReconciliacaoInternaSapLinha> Linhas { get; set; }

        public string ContaRazao { get; set; }

        public int FilialId { get; set; }
    }
}
