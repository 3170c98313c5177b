/*
 * Registration block of the score report, as plain settable properties. The dates are nullable, so
 * an unknown date stays null. Idade is a stored int and is not derived here from DataNascimento.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// Registration data of the party in the score report.
    /// </summary>
    public class RelatorioScoreCadastro
    {
        /// <summary>
        /// The same ScoreCodigo field that the debt and protest rows carry.
        /// </summary>
        public int ScoreCodigo { get; set; }
        public DateTime? DataNascimento { get; set; }
        public int Idade { get; set; }
        public string Sexo { get; set; }
        public bool ObitoProvavel { get; set; }
        public string NomeMae { get; set; }
        public string NaturezaJuridica { get; set; }
        public string SituacaoCadastral { get; set; }
        public DateTime? DataSituacaoCadastral { get; set; }
    }
}
