using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda
{
    /// <summary>
    /// A point of sale (PV) of a card contract, with the accounts that replace the contract's own
    /// for its movements.
    /// </summary>
    [Table(Name = "IV_IB_PontosDeVendaDoContrato")]
    public class PontosDeVendaDoContrato
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ContratoCodigo { get; set; }
        [Column] public string NumeroDoPv { get; set; }
        [Column] public string DescricaoDoPv { get; set; }
        [Column] public string ContaCredito { get; set; }
        [Column] public string ContaCreditoDescricao { get; set; }
        [Column] public string ContaDoAluguel { get; set; }
        [Column] public string ContaDoAluguelDescricao { get; set; }
        [Column] public decimal ValorDoAluguel { get; set; }
        [Column] public int Status { get; set; }
    }
}
