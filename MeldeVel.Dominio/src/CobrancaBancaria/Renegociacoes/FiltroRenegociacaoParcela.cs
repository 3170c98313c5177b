using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// What the open installments of a partner are searched by for a renegotiation; zero, empty
    /// and null values do not restrict.
    /// </summary>
    public class FiltroRenegociacaoParcela
    {
        public int FilialId { get; set; }
        public string CodigoCliente { get; set; }
        public DateTime? DataVencientoDe { get; set; }
        public DateTime? DataVencimentoAte { get; set; }
        public List<int> TiposDocumento { get; set; } = new List<int>();
        public bool PrenecherCombos { get; set; }
    }
}
