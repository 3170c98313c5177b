using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// Rule set "SALVAR": a terminal is known by its serial number.
    /// </summary>
    public class ValidacaoDeEquipamentoDeCartao : AbstractValidator<EquipamentoDeCartao>
    {
        public ValidacaoDeEquipamentoDeCartao()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(e => e.NumeroSerieTerminal)
                    .NotEmpty()
                    .WithMessage("O número de série do equipamento não foi informado");
            });
        }
    }
}
