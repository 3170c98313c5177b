/*
 * Keeps a file's bytes in Conteudo and offers them as a stream, so callers can read or write the
 * file through streams.
 */
using System;
using System.IO;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Arquivos
{
    /// <summary>
    /// Stored file, mapped to IV_IB_Arquivo with a database-generated identity key.
    /// </summary>
    [Table("IV_IB_Arquivo")]
    public class Arquivo
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }

        [Column("Nome")]
        public string Nome { get; set; }

        [Column("Data")]
        public DateTime Data { get; set; }

        [Column("Tipo")]
        public string Tipo { get; set; }

        [Column("Conteudo")]
        public byte[] Conteudo { get; set; }

        [NotColumn]
        public MemoryStream ConteudoMemoryStream
        {
            // ToArray copies the stream's whole contents, whatever its current position.
            set => Conteudo = value.ToArray();
            // Each read makes a new stream at position 0; with no content it returns an empty
            // stream instead of null.
            get => Conteudo != null ? new MemoryStream(Conteudo) : new MemoryStream();
        }
    }
}
