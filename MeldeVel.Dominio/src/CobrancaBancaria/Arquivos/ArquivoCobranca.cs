/*
 * Maps a stored file in IV_IB_Archive through LinqToDB: name, date, type and raw bytes, plus an
 * unmapped stream view of those bytes.
 */
using System.IO;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.Arquivos
{
    [Table("IV_IB_Archive")]
    public class ArquivoCobranca
    {
        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column("FileName")]
        public string Nome { get; set; }
        
        [Column("FileDate")]
        public System.DateTime Data { get; set; }

        [Column("FileType")]
        public string Tipo { get; set; }

        [Column("File")]
        public byte[] Conteudo { get; set; }

        [NotColumn]
        public MemoryStream ConteudoMemoryStream
        {
            set => Conteudo = value.ToArray();
            get => Conteudo != null ? new MemoryStream(Conteudo) : new MemoryStream();
        }
    }
}
