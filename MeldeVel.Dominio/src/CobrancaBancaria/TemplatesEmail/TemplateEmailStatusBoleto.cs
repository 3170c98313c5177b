using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// A slip status that a template is sent for; only selected ones are stored.
    /// </summary>
    [Table(Name = "IV_IB_TemplateEmailStatusBoleto")]
    public class TemplateEmailStatusBoleto
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public bool Selecionado { get; set; }
        [Column] public int StatusId { get; set; }
        [Column] public string StatusDesc { get; set; }
        [Column] public int TemplateId { get; set; }
    }
}
