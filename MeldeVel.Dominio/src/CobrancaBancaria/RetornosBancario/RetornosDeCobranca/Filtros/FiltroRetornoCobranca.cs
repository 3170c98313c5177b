/*
 * Carries the criteria for listing collection returns: a contract id, an optional start and end
 * date, a list of status ids that starts empty, and a flag for filling combos.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros
{
    public class FiltroRetornoCobranca
    {
        public FiltroRetornoCobranca()
        {
            StatusIds = new List<int>();
        }
        public int ContratoId { get; set; }
        public DateTime? DataInicio { get; set; }
        public DateTime? DataFinal { get; set; }
        public List<int> StatusIds { get; set; }
        public bool PreencherCombo { get; set; }
    }
}
