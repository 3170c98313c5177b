/*
 * One debt row: contract, debt type, decimal value, nullable inclusion and due dates, and the
 * creditor's name, city and state. Nothing here validates or computes a value.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// An outstanding debt in the score report.
    /// </summary>
    public class RelatorioScoreDebito
    {
        public int ScoreCodigo { get; set; }
        public string Contrato { get; set; }
        public string TipoDebito { get; set; }
        public decimal ValorDebito { get; set; }
        public DateTime? DataInclusao { get; set; }
        public DateTime? DataVencimento { get; set; }
        public string UfCredor { get; set; }
        public string CidadeCredor { get; set; }
        public string Credor { get; set; }
    }
}
