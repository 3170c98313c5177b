using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato
{
    /// <summary>
    /// The instalment fees of a contract's products, which the contract screen edits apart from
    /// the contract once it has a code.
    /// </summary>
    public interface IServicoProdutoDoContrato
    {
        /// <summary>
        /// The stored fees of the products, each product's list filled too.
        /// </summary>
        List<TaxaParcelamento> ObterTaxasParcelamento(List<ProdutoDoContrato> produtos);

        /// <summary>
        /// Replaces the stored fees of each product with the product's TaxasParcelamento.
        /// </summary>
        void SalvarTaxasParcelamento(List<ProdutoDoContrato> produtos);
    }
}
