/*
 * Reads the segmented-account flag from CINF as raw text, not as a bool.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    [Table("CINF")]
    public class DetalheDaEmpresaContaSegmentada
    {
        [Column(Name = "EnbSgmnAct")] public string PlanoDeContaSegmentado { get; set; }
    }
}
