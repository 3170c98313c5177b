using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.AnexosDocumentos
{

    /// <summary>
    /// Maps OADP. This type has no key column, so linq2db can only read it or insert into it, not
    /// update or delete by key.
    /// </summary>
    [Table("OADP")]
    public class DiretorioAnexo
    {
        /// <summary>
        /// Diretorio de destino do anexo
        /// </summary>
        [Column("AttachPath")]
        public string DiretorioDestinoAnexo { get; set; }
    }
}
