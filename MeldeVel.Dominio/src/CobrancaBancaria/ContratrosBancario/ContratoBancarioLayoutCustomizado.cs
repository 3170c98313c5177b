/*
 * Custom layout whose front and back HTML live in private byte arrays, exposed only as
 * MemoryStream properties. Each get yields a new stream, which is empty while the array is null.
 * Each set stores the stream's ToArray copy. HtmlFrente and HtmlVerso carry the Column attributes;
 * the arrays do not.
 */
using LinqToDB.Mapping;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContractBankLayoutCustom")]
    public class ContratoBancarioLayoutCustomizado
    {
        [Column("Id", IsPrimaryKey = true)] public int Id { get; set; }
        [Column("LayoutName")] public string NameDoLayout { get; set; }
        [Column("HtmlFrente")] public MemoryStream HtmlFrente { get => _htmlFrente != null ? new MemoryStream(_htmlFrente) : new MemoryStream(); set => _htmlFrente = value.ToArray(); }

        [Column("HtmlVerso")] public MemoryStream HtmlVerso { get => _htmlVerso != null ? new MemoryStream(_htmlVerso) : new MemoryStream(); set => _htmlVerso = value.ToArray(); }

        private byte[] _htmlFrente;
        private byte[] _htmlVerso;
    }
}
