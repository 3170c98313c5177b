using LinqToDB.Mapping;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    /// <summary>
    /// Links a remittance to a stored billing file (IV_IB_CustodiaDeChequeRemessaArquivo).
    /// </summary>
    [Table(Name = "IV_IB_CustodiaDeChequeRemessaArquivo")]
    public class CustodiaDeChequeRemessaArquivo
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column]
        public int RemessaId { get; set; }

        /// <summary>
        /// Code of the stored <see cref="Arquivos.ArquivoCobranca"/>.
        /// </summary>
        [Column]
        public int ArquivoId { get; set; }

        /// <summary>
        /// The file itself; held in memory until it is stored and its id set in ArquivoId.
        /// </summary>
        [NotColumn]
        public ArquivoCobranca ArquivoCobranca { get; set; }
    }
}
