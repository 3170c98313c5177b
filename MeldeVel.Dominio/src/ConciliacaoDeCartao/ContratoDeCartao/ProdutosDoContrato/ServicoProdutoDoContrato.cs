/*
 * Reads and rewrites the instalment fees of a set of contract products. ObterGravadas fetches fees
 * by the products' contract codes and keeps only those whose ProdutoId belongs to one of the given
 * products. ObterTaxasParcelamento attaches those fees to each product. SalvarTaxasParcelamento
 * replaces them as a whole: inside one transaction it deletes every stored fee of those products
 * and inserts the in-memory lists.
 */
using FluentValidation;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.Integridade;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato
{
    /// <summary>
    /// The instalment fees of the contracts' products, read and replaced per product.
    /// </summary>
    public class ServicoProdutoDoContrato : IServicoProdutoDoContrato
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsTaxaParcelamento _todasAsTaxaParcelamento;
        private readonly IValidator<List<TaxaParcelamento>> _validadorTaxaParcelamento;

        public ServicoProdutoDoContrato(IControleDeTransacao controleDeTransacao,
            ITodasAsTaxaParcelamento todasAsTaxaParcelamento,
            IValidator<List<TaxaParcelamento>> validadorTaxaParcelamento)
        {
            _controleDeTransacao = controleDeTransacao;
            _todasAsTaxaParcelamento = todasAsTaxaParcelamento;
            _validadorTaxaParcelamento = validadorTaxaParcelamento;
        }

        public List<TaxaParcelamento> ObterTaxasParcelamento(List<ProdutoDoContrato> produtos)
        {
            var taxas = ObterGravadas(produtos);
            // Each product's list is replaced, not merged, so a product with no stored fees ends
            // with an empty list. The flat list of all fees found is also returned.
            produtos.ForEach(p => p.TaxasParcelamento = taxas.Where(t => t.ProdutoId == p.Id).ToList());
            return taxas;
        }

        public void SalvarTaxasParcelamento(List<ProdutoDoContrato> produtos)
        {
            var novas = produtos.SelectMany(p =>
            {
                p.TaxasParcelamento.ForEach(t =>
                {
                    // Ids are reset so that every fee is inserted as a new row, and ContratoId and
                    // ProdutoId are taken from the owning product. The product must already have
                    // its Id; otherwise its fees are stored with ProdutoId 0.
                    t.Id = 0;
                    t.ContratoId = p.CodigoDoContrato;
                    t.ProdutoId = p.Id;
                });
                return p.TaxasParcelamento;
            }).ToList();

            // Validation runs before the transaction opens, so if it throws, nothing stored has
            // changed.
            _validadorTaxaParcelamento.ValideParaIncluir(novas);

            var gravadas = ObterGravadas(produtos);
            using (var transacao = _controleDeTransacao.Crie())
            {
                // Removal comes before insertion inside the one transaction. A product whose list
                // is now empty simply loses its stored fees, and when there are neither stored nor
                // new fees, no repository write is called.
                if (gravadas.Any())
                    _todasAsTaxaParcelamento.Remover(gravadas);
                if (novas.Any())
                    _todasAsTaxaParcelamento.Incluir(novas);
                transacao.Complete();
            }
        }

        private List<TaxaParcelamento> ObterGravadas(List<ProdutoDoContrato> produtos)
        {
            var idsDosProdutos = produtos.Select(p => p.Id).ToList();
            return _todasAsTaxaParcelamento
                .ObterTodosPorContratos(produtos.Select(p => p.CodigoDoContrato).Distinct().ToList())
                .Where(t => idsDosProdutos.Contains(t.ProdutoId))
                .ToList();
        }
    }
}
