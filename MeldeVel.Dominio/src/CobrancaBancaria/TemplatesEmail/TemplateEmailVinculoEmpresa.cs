using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// Links a template to a local company that uses it.
    /// </summary>
    [Table(Name = "IV_IB_TemplateEmailVinculoEmpresa")]
    public class TemplateEmailVinculoEmpresa
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int TemplateId { get; set; }
        [Column] public int EmpresaId { get; set; }
        [Column] public string EmpresaNome { get; set; }
    }
}
