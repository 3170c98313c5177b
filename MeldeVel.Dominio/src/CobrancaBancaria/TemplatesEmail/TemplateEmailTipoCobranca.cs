using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// A billing kind that a template is sent for; only selected ones are stored.
    /// </summary>
    [Table(Name = "IV_IB_TemplateEmailTipoCobranca")]
    public class TemplateEmailTipoCobranca
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public bool Selecionado { get; set; }
        [Column] public int TipoCobrancaId { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public int TemplateId { get; set; }
    }
}
