/*
 * Maps one row of IV_IB_RemessaEExtratoLinha through LinqToDB attributes. Every property except
 * ProdutoDescricao is a column, and RemessaId ties the row to its remittance.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// One card sale of an E-Extrato remittance, with the fields the E-Extrato file carries.
    /// Produto "D" marks a debit sale.
    /// </summary>
    [Table(Name = "IV_IB_RemessaEExtratoLinha")]
    public class RemessaEExtratoLinha
    {
        /// <summary>
        /// The database generates this on insert, so it stays unset when the line is built in
        /// memory.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        /// <summary>
        /// The service fills this from the remittance's newly generated Id just before the lines
        /// are inserted.
        /// </summary>
        [Column] public int RemessaId { get; set; }
        [Column] public DateTime Data { get; set; }
        [Column] public string Nsu { get; set; }
        [Column] public string Autorizacao { get; set; }
        [Column] public string NsuTef { get; set; }
        [Column] public string Tid { get; set; }
        [Column] public decimal Valor { get; set; }
        [Column] public int Plano { get; set; }
        [Column] public int Parcela { get; set; }
        [Column] public string Rede { get; set; }
        [Column] public string Bandeira { get; set; }
        [Column] public string Loja { get; set; }
        [Column] public string Estabelecimento { get; set; }
        [Column] public string Cliente { get; set; }
        [Column] public string Caixa { get; set; }
        [Column] public string Produto { get; set; }
        /// <summary>
        /// Marked NotColumn, so it is never read from or written to the table.
        /// </summary>
        [NotColumn] public string ProdutoDescricao { get; set; }
    }
}
