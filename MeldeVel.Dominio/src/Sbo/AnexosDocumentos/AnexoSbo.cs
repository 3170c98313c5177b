using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.AnexosDocumentos
{
    /// <summary>
    /// Maps ATC1. Conteudo is not a column, so the file bytes must be loaded separately from the
    /// path columns.
    /// </summary>
    [Table(Name = "ATC1")]

    public class AnexoSbo
    {
        /// <summary>
        /// Codigo da imagem
        /// </summary>
        [Column(Name = "AbsEntry")]
        public int Codigo { get; set; }

        /// <summary>
        /// O diretorio do anexo
        /// </summary>
        [Column(Name = "srcPath")]
        public string DiretorioAnexo { get; set; }

        /// <summary>
        /// O diretorio de destino do anexo
        /// </summary>
        [Column(Name = "trgtPath")]
        public string DiretorioDestino { get; set; }

        /// <summary>
        /// O nome do arquivo
        /// </summary>
        [Column(Name ="FileName")]
        public string NomeArquivo { get; set; }

        /// <summary>
        /// Extensão do arquivo (Ex.: PNG, JPG, BMP, WAV)
        /// </summary>
        [Column(Name = "FileExt")]
        public string ExtensaoArquivo { get; set; }

        /// <summary>
        /// o conteudo do anexo em formato binary
        /// </summary>
        [NotColumn]
        public byte[] Conteudo { get; set; }
    }
}
