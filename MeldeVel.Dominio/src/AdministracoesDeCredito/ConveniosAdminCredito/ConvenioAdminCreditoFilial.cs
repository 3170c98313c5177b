using LinqToDB.Mapping;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    /// <summary>
    /// A branch covered by an agreement; the default one gives the company data of the files.
    /// </summary>
    [Table(Name = "IV_IB_ConvenioAdministracaoDeCreditoFilial")]
    public class ConvenioAdminCreditoFilial
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int ConvenioCodigo { get; set; }
        [Column] public int FilialCodigo { get; set; }
        [Column] public string EmpresaNome { get; set; }
        [Column] public bool FilialPadrao { get; set; }
    }
}
