using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    /// <summary>
    /// A data migration process from another billing system: where the slips come from, the
    /// account they are posted to, and what happens to them on import.
    /// </summary>
    [Table(Name = "IV_IB_ProcessoDeMigracao")]
    public class ProcessoDeMigracao
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column] public int Origem { get; set; }

        [Column] public string Processo { get; set; }

        [Column] public string Descricao { get; set; }

        [Column] public string ContaContabil { get; set; }

        [Column] public string ContaContabilDescricao { get; set; }

        [Column] public int SituacaoBoleto { get; set; }

        [Column] public bool BaixarBoletoSap { get; set; }

        [Column] public bool ImportarCarteiraB1Bank { get; set; }
    }
}
