/*
 * Maps a product line of a card contract to IV_IB_ProdutosDoContrato; the line is tied to its
 * contract by CodigoDoContrato and identified within it by Codigo. ObterContaContabil reads its
 * Conta* columns when the contract takes its accounts from products. ReplicarConfiguracoes copies
 * a whole product onto the product with the same code in another contract.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato
{
    /// <summary>
    /// A card product (credit, debit, a brand's product) of a contract, with the accounts that
    /// replace the contract's own for its movements.
    /// </summary>
    [Table(Name = "IV_IB_ProdutosDoContrato")]
    public class ProdutoDoContrato
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        /// <summary>
        /// AtribuirContratoAsLinhas overwrites this with the contract's Codigo before every save,
        /// so a value set by the caller does not survive.
        /// </summary>
        [Column] public int CodigoDoContrato { get; set; }
        /// <summary>
        /// Codes are compared after Trim on both sides, so "VISA " and "VISA" count as the same
        /// product in ObterContaContabil, CarregarProdutosDoLayoutParaOContrato and
        /// CopiarConfiguracoes.
        /// </summary>
        [Column] public string Codigo { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public int CartaoCreditoId { get; set; }
        [Column] public int MetodoDePagamentoCartaoId { get; set; }
        /// <summary>
        /// ContaDoProduto reads ContaDoBanco, ContaDeProvisao, ContaDeComissao, ContaDeAntecipacao
        /// and ContaDeCancelamento. An empty or whitespace value makes the account lookup fall
        /// through to the next source.
        /// </summary>
        [Column] public string ContaDoBanco { get; set; }
        [Column] public string ContaCorrenteDescricao { get; set; }
        [Column] public string ContaDeProvisao { get; set; }
        [Column] public string ContaDeProvisaoDescricao { get; set; }
        [Column] public string ContaDeComissao { get; set; }
        [Column] public string ContaDeComissaoDescricao { get; set; }
        [Column] public string ContaDeAntecipacao { get; set; }
        [Column] public string ContaDeAntecipacaoDescricao { get; set; }
        [Column] public string ContaDeCancelamento { get; set; }
        [Column] public string ContaDeCancelamentoDescricao { get; set; }
        [Column] public string ContaDeCompensacao { get; set; }
        [Column] public string ContaDeCompensacaoDescricao { get; set; }
        [Column] public int PrazoDePagamentoEmDias { get; set; }
        [Column] public decimal TaxaDeAdministracao { get; set; }
        [Column] public decimal TaxaDeAdministracaoDoParcelado { get; set; }
        [Column] public decimal TaxaDeAntecipacao { get; set; }

        /// <summary>
        /// The product's instalment fees; not mapped, they are stored by ProdutoId.
        /// </summary>
        [NotColumn] public List<TaxaParcelamento> TaxasParcelamento { get; set; } = new List<TaxaParcelamento>();
    }
}
