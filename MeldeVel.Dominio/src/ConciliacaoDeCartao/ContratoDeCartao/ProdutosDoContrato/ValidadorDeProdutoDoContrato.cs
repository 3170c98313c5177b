using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato
{
    /// <summary>
    /// Rule set "SALVAR": a product is known by its code, which the movements name.
    /// </summary>
    public class ValidadorDeProdutoDoContrato : AbstractValidator<ProdutoDoContrato>
    {
        public ValidadorDeProdutoDoContrato()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(p => p.Codigo)
                    .NotEmpty()
                    .WithMessage("O código do produto não foi informado");
            });
        }
    }
}
