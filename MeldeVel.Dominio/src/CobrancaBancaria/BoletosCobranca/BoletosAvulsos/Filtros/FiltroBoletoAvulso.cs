/*
 * Filter criteria for querying BoletoAvulso records: status ids, a partner code, a boleto date
 * range, a payment form, company ids, specific boleto ids and a flag for filling combos. The
 * constructor creates the three lists empty, so callers can add to them without a null check.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros
{
    public class FiltroBoletoAvulso
    {

        public FiltroBoletoAvulso()
        {
            EmpresasId = new List<int>();
            StatusIds = new List<int>();
            Ids = new List<int>();
        }
        public List<int> StatusIds { get; set; }

        public string CodigoParceiro { get; set; }
        public DateTime DataBoletoDe { get; set; }
        public DateTime DataBoletoAte { get; set; }
        public string FormaDePagamento { get; set; }
        public List<int> EmpresasId { get; set; }

        public List<int> Ids { get; set; }

        public bool PreencherCombos { get; set; }
    }
}
