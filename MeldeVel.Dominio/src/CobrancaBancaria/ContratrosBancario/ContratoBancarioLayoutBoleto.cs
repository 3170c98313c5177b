/*
 * LinqToDB mapping of a named boleto format stored as bytes for each contract. FormatoStream
 * returns a fresh MemoryStream over Formato, or an empty one when Formato is null. Its setter
 * replaces Formato with the stream's full contents.
 */
using System.IO;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContratoBancarioLayoutBoleto")]
    public class ContratoBancarioLayoutBoleto
    {
        [Column, PrimaryKey, Identity] public int Codigo { get; set; }
        [Column] public int ContratoCodigo { get; set;  } 
        [Column] public string NomeFormato { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public byte[] Formato { get; set; }
        [NotColumn] public MemoryStream FormatoStream { get => Formato != null ? new MemoryStream(Formato) : new MemoryStream(); set => Formato = value.ToArray(); }
    }
}
