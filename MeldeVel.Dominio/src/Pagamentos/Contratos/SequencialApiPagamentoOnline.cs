/*
 * Maps rows of IV_IB_SequencialApiPagamentoOnline, each storing an integer Sequencial alongside
 * ChaveApi and Banco strings. The class holds no logic to advance the counter.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    [Table(Name = "IV_IB_SequencialApiPagamentoOnline")]

    public class SequencialApiPagamentoOnline
    {
        [Column("Codigo", IsIdentity = true, IsPrimaryKey = true)]

        public int Codigo { get; set; }
        [Column]

        public string ChaveApi { get; set; }
        [Column]

        public string Banco { get; set; }

        [Column]

        public int Sequencial { get; set; }


    }
}
