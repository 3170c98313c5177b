/*
 * Holds partner search values as settable properties; LimitarLinha and PularLinhas default to 0
 * and Tipo to its enum default.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Parceiros.Filtros
{
    /// <summary>
    /// Search values for partners; each value left empty adds no filter.
    /// </summary>
    public class FiltroParceiro
    {
        /// <summary>
        /// Both lists start empty rather than null, so callers can add values without a null check;
        /// a setter can still replace them.
        /// </summary>
        public FiltroParceiro()
        {
            IdentificadoresExtrato = new List<string>();
            CnpjsCpfsSemFormato = new List<string>();
        }

        public string Codigo { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
        public string Celular { get; set; }
        public string CnpjCpf { get; set; }
        public TipoDeParceiro Tipo { get; set; }
        public bool SomentePessoaJuridica { get; set; }
        public List<string> IdentificadoresExtrato { get; set; }
        public List<string> CnpjsCpfsSemFormato { get; set; }
        public int LimitarLinha { get; set; }
        public int PularLinhas { get; set; }
    }
}
