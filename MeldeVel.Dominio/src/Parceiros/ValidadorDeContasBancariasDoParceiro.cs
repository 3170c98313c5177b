using FluentValidation;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// A partner's bank account needs the partner and the bank, and either the branch and account
    /// or a Pix key with its type.
    /// </summary>
    public class ValidadorDeContasBancariasDoParceiro : AbstractValidator<ContaBancariaDoParceiro>
    {
        public ValidadorDeContasBancariasDoParceiro()
        {
            RuleFor(c => c.CodigoDoParceiro).NotEmpty().WithMessage("Parceiro da conta bancária não informado.");
            RuleFor(c => c.CodigoDoBanco).NotEmpty().WithMessage("Banco da conta bancária não informado.");

            When(c => string.IsNullOrEmpty(c.ChavePix), () =>
            {
                RuleFor(c => c.NumeroDaAgencia).NotEmpty().WithMessage("Agência não informada.");
                RuleFor(c => c.NumeroDaConta).NotEmpty().WithMessage("Conta não informada.");
            });

            RuleFor(c => c.TipoChavePix)
                .NotEqual(TipoChavePixEnum.NaoDefinido)
                .When(c => !string.IsNullOrEmpty(c.ChavePix))
                .WithMessage("Tipo da chave Pix não informado.");
        }
    }
}
