using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// A situation that the company gives slips, by its own description.
    /// </summary>
    [Table(Name = "IV_IB_BillOfExchangeSituation")]
    public class BoletoDeCobrancaSituacao
    {
        [Column("ID", IsPrimaryKey = true)]
        public int Id { get; set; }
        [Column("Description")] public string Descricao { get; set; }
    }
}
