using MeldeVel.Dominio.Arquivos;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    /// <summary>
    /// A file written for a remessa; its content is kept in Arquivo under ArquivoId.
    /// </summary>
    [Table(Name = "IV_IB_AdministracaoDeCreditoRemessaArquivo")]
    public class AdminCreditoRemessaArquivo
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int RemessaId { get; set; }
        [Column] public int ArquivoId { get; set; }
        [NotColumn] public Arquivo ArquivoAdminCredito { get; set; } = new Arquivo();
    }
}
