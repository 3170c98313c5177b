/*
 * Holds an accounting period's posting date range and its status code.
 */
using System;

namespace MeldeVel.Dominio.Sbo.PeriodosContabeis
{
    public class PeriodoContabil
    {
        public const string StatusPeriodoDeEncerramento = "C";

        public int Id { get; set; }
        public string Codigo { get; set; }
        public DateTime DataInicialDeLancamento { get; set; }
        public DateTime DataFinalDeLancamento { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Compares dates only, ignoring time of day, and includes both ends: for a range of 1 to
        /// 31 March, 31 March at 23:59 counts as inside.
        /// </summary>
        public bool ContemADataDeLancamento(DateTime dataDeLancamento)
        {
            return dataDeLancamento.Date >= DataInicialDeLancamento.Date &&
                dataDeLancamento.Date <= DataFinalDeLancamento.Date;
        }
    }
}
