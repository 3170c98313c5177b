/*
 * Maps one name/value API setting of a payment contract to
 * IV_IB_ContratoBancarioDePagamentoParametroApi. ContratoCodigo holds the owning contract's
 * Codigo.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    [Table(Name = "IV_IB_ContratoBancarioDePagamentoParametroApi")]

    public class ContratoBancarioDePagamentoParametroApi
    {
        [Column("Codigo", IsIdentity = true, IsPrimaryKey = true)]
        public int Codigo { get; set; }
        [Column]
        public int ContratoCodigo { get; set; }

        [Column]
        public string Nome { get; set; }

        [Column]
        public string Valor { get; set; }
    }
}
