using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// Rule sets by send kind: "SALVAR_TEMPLATE_EMAIL" asks for the subject and the message,
    /// "SALVAR_TEMPLATE_WHATSAPP" for the message only; both ask for a description and, for a
    /// recurring send, its interval.
    /// </summary>
    public class ValidadorDeTemplateEmail : AbstractValidator<TemplateEmail>
    {
        public ValidadorDeTemplateEmail()
        {
            RuleSet("SALVAR_TEMPLATE_EMAIL", () =>
            {
                ValidarComum();
                RuleFor(c => c.EmailAssuntoCustomizado).NotEmpty().WithMessage("O assunto do e-mail não foi informado.");
            });

            RuleSet("SALVAR_TEMPLATE_WHATSAPP", ValidarComum);
        }

        private void ValidarComum()
        {
            RuleFor(c => c.Descricao).NotEmpty().WithMessage("A descrição do template não foi informada.");
            RuleFor(c => c.EmailMensagemCustomizada).NotEmpty().WithMessage("A mensagem do template não foi informada.");
            When(c => c.EnvioRecorrente, () =>
                RuleFor(c => c.DiasItervaloEnvioRecorrente).GreaterThan(0).WithMessage("O intervalo de dias do envio recorrente não foi informado."));
        }
    }
}
