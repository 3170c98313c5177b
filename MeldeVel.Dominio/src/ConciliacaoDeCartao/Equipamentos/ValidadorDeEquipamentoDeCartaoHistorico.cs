using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// Rule set "SALVAR": a placement names its terminal and the project its movements go to.
    /// </summary>
    public class ValidadorDeEquipamentoDeCartaoHistorico : AbstractValidator<EquipamentoDeCartaoHistorico>
    {
        public ValidadorDeEquipamentoDeCartaoHistorico()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(h => h.NumeroSerieTerminal)
                    .NotEmpty()
                    .WithMessage("O número de série do equipamento não foi informado");

                RuleFor(h => h.Projeto)
                    .NotEmpty()
                    .WithMessage("O projeto do equipamento não foi informado");
            });
        }
    }
}
