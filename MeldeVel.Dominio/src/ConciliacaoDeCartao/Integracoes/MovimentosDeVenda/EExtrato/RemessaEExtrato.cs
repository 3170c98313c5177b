using System.Collections.Generic;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// A remittance of card sales to E-Extrato: its lines and, once generated, the stored file
    /// (ArquivoId) and its name. The lines live in their own table, keyed by RemessaId.
    /// </summary>
    [Table(Name = "IV_IB_RemessaEExtrato")]
    public class RemessaEExtrato
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ArquivoId { get; set; }
        [Column] public string NomeDoArquivo { get; set; }
        [Column] public int Status { get; set; }
        [NotColumn]
        public RemessaVendaCartaoStatusEnum StatusEnum
        {
            get { return (RemessaVendaCartaoStatusEnum)Status; }
            set { Status = (int)value; }
        }

        [NotColumn] public List<RemessaEExtratoLinha> Linhas { get; set; } = new List<RemessaEExtratoLinha>();
    }
}
