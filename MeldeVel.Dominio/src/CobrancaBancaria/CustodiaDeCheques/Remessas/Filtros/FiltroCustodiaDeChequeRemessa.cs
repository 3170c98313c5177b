/*
 * Carries a contract id, two optional remittance dates and a list of status ids as filter values.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros
{
    public class FiltroCustodiaDeChequeRemessa
    {
        public FiltroCustodiaDeChequeRemessa()
        {
            // Starts empty, not null, so ids can be added at once; the public setter can still
            // assign null.
            StatusIds = new List<int>();
        }

        public int ContratoId { get; set; }
        public DateTime? DataRemessaDe { get; set; }
        public DateTime? DataRemessaAte { get; set; }
        public List<int> StatusIds { get; set; }
    }
}
