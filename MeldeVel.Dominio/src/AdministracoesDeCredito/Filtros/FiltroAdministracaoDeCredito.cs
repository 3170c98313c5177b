using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Filtros
{
    /// <summary>
    /// What a screen asks of the titles at the credit bureau; empty fields filter nothing.
    /// BancoDeDadosEmpresa narrows the companies to those of that database.
    /// </summary>
    public class FiltroAdministracaoDeCredito
    {
        public List<int> EmpresaIds { get; set; } = new List<int>();
        public string BancoDeDadosEmpresa { get; set; }
        public string ParceiroCodigo { get; set; }
        public int ConvenioId { get; set; }
        public DateTime? EmissaoInicio { get; set; }
        public DateTime? EmissaoFinal { get; set; }
        public DateTime? VencimentoInicio { get; set; }
        public DateTime? VencimentoFinal { get; set; }
        public List<int> StatusIds { get; set; } = new List<int>();
    }
}
