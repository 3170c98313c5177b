using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// What the user searches renegotiations by; zero and empty values do not restrict.
    /// </summary>
    public class FiltroRenegociacao
    {
        public DateTime? DataInicio { get; set; }
        public DateTime? DataFinal { get; set; }
        public string ParceiroId { get; set; }
        public int StatusId { get; set; }
        public List<int> RenegociacaoIds { get; set; } = new List<int>();
        public List<int> EmpresaIds { get; set; } = new List<int>();
        public int FilialId { get; set; }
        public int SerialDocumento { get; set; }
        public bool PreencherCombos { get; set; }
    }
}
