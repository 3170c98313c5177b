using FluentValidation;
using MeldeVel.Dominio.Comum.Validacoes;

namespace MeldeVel.Dominio.ParametroGerais.Certificados
{
    /// <summary>
    /// The default rules ask for a description and a file; the VALIDARSENHA set asks for the
    /// password and for its confirmation to match it.
    /// </summary>
    public class ValidadorDeCertificado : AbstractValidator<Certificado>
    {
        public ValidadorDeCertificado()
        {
            RuleFor(c => c.Descricao).NotEmpty().WithMessage("Descrição do certificado é obrigatória.");
            RuleFor(c => c.NomeDoArquivo).NotEmpty().WithMessage("Arquivo do certificado é obrigatório.");

            RuleSet(RulesSetNames.VALIDARSENHA, () =>
            {
                RuleFor(c => c.SenhaCertificado).NotEmpty().WithMessage("Senha do certificado é obrigatória.");
                RuleFor(c => c.ConfirmacaoSenhaCertificado).Equal(c => c.SenhaCertificado)
                    .WithMessage("A confirmação da senha não confere com a senha do certificado.");
            });
        }
    }
}
