/*
 * LinqToDB mapping of a contract layout stored as front and back byte arrays, with an optional
 * Query used when UsaQuery is set.
 */
using LinqToDB.Mapping;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContractBankLayout")]
    public class ContratoBancarioLayout
    {
        [Column("ID", IsPrimaryKey = true)] public int Id { get; set; }
        [Column] public byte[] Layout { get; set; }
        /// <summary>
        /// Each get returns a new stream, which is empty when Layout is null. Each set stores
        /// ToArray, which copies the whole stream whatever its Position.
        /// </summary>
        [NotColumn] public MemoryStream LayoutStream { get => Layout != null ? new MemoryStream(Layout) : new MemoryStream(); set => Layout = value.ToArray(); }
        [Column("LeyoutVerso")] public byte[] LayoutVerso { get; set; }
        [NotColumn] public MemoryStream LayoutVersoStream { get => LayoutVerso != null ? new MemoryStream(LayoutVerso) : new MemoryStream(); set => LayoutVerso = value.ToArray(); }
        [Column("UseQuery")] public bool UsaQuery { get; set; }
        [Column] public string Query { get; set; }
    }
}
