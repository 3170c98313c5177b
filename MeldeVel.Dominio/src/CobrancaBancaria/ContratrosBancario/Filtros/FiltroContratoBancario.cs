using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros
{
    /// <summary>
    /// The criteria a caller asks contracts by; IServicoDeContratoBancario.ObterPor turns each one
    /// that is set into its repository filter, and the Com... flags say what to load with the
    /// contracts. Lists start empty, so an unset criterion is simply left out.
    /// </summary>
    public class FiltroContratoBancario
    {
        public FiltroContratoBancario()
        {
            Codigos = new List<int>();
            EmpresasIds = new List<int>();
            BancosIds = new List<int>();
            FormasDePagamento = new List<string>();
        }

        public List<int> Codigos { get; set; }
        public List<int> EmpresasIds { get; set; }
        public List<int> BancosIds { get; set; }
        public List<string> FormasDePagamento { get; set; }
        public string Descricao { get; set; }
        public bool RemessaAutomatica { get; set; }
        public bool RetornoAutomatico { get; set; }
        public bool RegistraBoletoPelaApi { get; set; }

        /// <summary>
        /// Active and inactive go to one status filter; setting both asks for either.
        /// </summary>
        public bool Ativo { get; set; }
        public bool Inativo { get; set; }

        /// <summary>
        /// Load each contract's lines (which fill the licences too).
        /// </summary>
        public bool ComLinhas { get; set; }
        public bool ComEmpresas { get; set; }
        public bool ComLicencas { get; set; }
        /// <summary>
        /// Fill the contracts' selection lists for screens.
        /// </summary>
        public bool PreencherCombo { get; set; }
    }
}
