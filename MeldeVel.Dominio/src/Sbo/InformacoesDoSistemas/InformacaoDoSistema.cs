/*
 * Maps the CINF table for LinqToDB, exposing only its installation number as a string.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.InformacoesDoSistemas
{

    [Table("CINF")]
    public class InformacaoDoSistema
    {
        [Column("InstallNo")]
        public string NumeroDaInstalacao { get; set; }
    }
}
