/*
 * LinqToDB mapping of a card brand to a contract: each row joins ContratoId, a Bandeira name and a
 * CartaoId, keyed by an identity Codigo.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    [Table(Name = "IV_IB_ContratoBancarioBandeiraCartao")]
    public class ContratoBancarioBandeiraCartao
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)] public int Codigo { get; set; }
        [Column] public int ContratoId { get; set; }
        [Column] public string Bandeira { get; set; }
        [Column] public int CartaoId { get; set; }
    }
}
