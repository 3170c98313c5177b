using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios
{
    /// <summary>
    /// A renegotiation report layout needs a description and the report file.
    /// </summary>
    public class ValidadorDeRenegociacaoLayoutRelatorio : AbstractValidator<RenegociacaoLayoutRelatorio>
    {
        public ValidadorDeRenegociacaoLayoutRelatorio()
        {
            RuleFor(c => c.Descricao).NotEmpty().WithMessage("Descrição do layout não informada.");
            RuleFor(c => c.Relatorio).NotEmpty().WithMessage("Arquivo do relatório não informado.");
        }
    }
}
