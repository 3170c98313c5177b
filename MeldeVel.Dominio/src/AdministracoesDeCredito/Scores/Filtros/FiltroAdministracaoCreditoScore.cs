/*
 * Carries the filter criteria for credit administration score queries. It has no mapping
 * attributes and no logic.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros
{
    public class FiltroAdministracaoCreditoScore
    {
        public FiltroAdministracaoCreditoScore()
        {
            // Starts empty rather than null, so callers can add risk types directly.
            TiposRisco = new List<int>();
        }

        public string ParceiroCodigo { get; set; }
        public int EntidadeId { get; set; }
        public int ConvenioId { get; set; }
        /// <summary>
        /// Both date bounds are nullable, so either one can be left unset.
        /// </summary>
        public DateTime? DataInicio { get; set; }
        public DateTime? DataFinal { get; set; }

        public List<int> TiposRisco { get; set; }

        public bool PreencherCombos { get; set; }

        public string CpfCnpj { get; set; }
    }
}
