/*
 * Holds one exchange rate for a currency on a date, with its source and a user number.
 */
using System;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public class TaxaDeCambio
    {
        public DateTime DataTaxa { get; set; }
        public string Moeda { get; set; }
        public decimal Taxa { get; set; }
        public string DataSource { get; set; }
        public int Usuario { get; set; }
    }
}
