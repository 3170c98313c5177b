using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda
{
    /// <summary>
    /// Rule set "SALVAR": a point of sale is known by its number, which the movements name.
    /// </summary>
    public class ValidadorDePontosDeVendaDoContrato : AbstractValidator<PontosDeVendaDoContrato>
    {
        public ValidadorDePontosDeVendaDoContrato()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(p => p.NumeroDoPv)
                    .NotEmpty()
                    .WithMessage("O número do ponto de venda não foi informado");
            });
        }
    }
}
