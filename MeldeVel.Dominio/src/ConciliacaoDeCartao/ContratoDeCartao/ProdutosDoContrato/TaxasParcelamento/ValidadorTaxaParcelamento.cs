using FluentValidation;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento
{
    /// <summary>
    /// Rule set "SALVAR" over the fees saved together: each belongs to a contract and a product.
    /// </summary>
    public class ValidadorTaxaParcelamento : AbstractValidator<List<TaxaParcelamento>>
    {
        public ValidadorTaxaParcelamento()
        {
            RuleSet("SALVAR", () =>
            {
                RuleForEach(taxas => taxas)
                    .Must(taxa => taxa.ContratoId > 0)
                    .WithMessage("O contrato da taxa de parcelamento não foi informado")
                    .Must(taxa => taxa.ProdutoId > 0)
                    .WithMessage("O produto da taxa de parcelamento não foi informado");
            });
        }
    }
}
