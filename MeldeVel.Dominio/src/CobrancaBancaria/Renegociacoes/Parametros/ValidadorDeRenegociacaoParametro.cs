/*
 * Defines the FluentValidation rules that ServicoDeRenegociacaoParametro applies before saving.
 * The company, sequence, tax, use and the renegotiation, fine, interest and fee accounts must be
 * filled. The renegotiation account must also differ from the fee, interest and fine accounts.
 */
using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros
{
    public class ValidadorDeRenegociacaoParametro : AbstractValidator<RenegociacaoParametro>
    {
        public ValidadorDeRenegociacaoParametro()
        {
            // On an int, NotEmpty fails for zero, so a company id or a management sequence of 0 is
            // rejected.
            RuleFor(c => c.EmpresaId).NotEmpty().WithMessage("Empresa não informada");
            RuleFor(c => c.ContaRenegociacao).NotEmpty().WithMessage("Conta renegociação não informada");
            RuleFor(c => c.ContaMultaRenegociacao).NotEmpty().WithMessage("Conta multa renegociação não informada");
            RuleFor(c => c.ContaJurosRenegociacao).NotEmpty().WithMessage("Conta juros renegociação não informada");
            RuleFor(c => c.ContaTaxaRenegociacao).NotEmpty().WithMessage("Conta taxa renegociação não informada");
            RuleFor(c => c.SequenciaGerencial).NotEmpty().WithMessage("Sequência gerencial não informada");
            RuleFor(c => c.CodigoImposto).NotEmpty().WithMessage("Imposto não informado");
            RuleFor(c => c.UtilizacaoCodigo).NotEmpty().WithMessage("Utilização não informada");
            // Runs on the whole object, so its message is not tied to a single property.
            RuleFor(c => c).Must(ValidarContaRenegicacaoDuplicada).WithMessage("Não permitido conta duplicada para a conta da renegociação");
        }

        /// <summary>
        /// Uses ordinal string equality. Only the main account is compared, so the fee and interest
        /// accounts may equal each other. For example, "A" as both renegotiation and fine account
        /// fails.
        /// </summary>
        private bool ValidarContaRenegicacaoDuplicada(RenegociacaoParametro renegociacaoParametro)
        {
            return renegociacaoParametro.ContaRenegociacao != renegociacaoParametro.ContaTaxaRenegociacao &&
                   renegociacaoParametro.ContaRenegociacao != renegociacaoParametro.ContaJurosRenegociacao &&
                   renegociacaoParametro.ContaRenegociacao != renegociacaoParametro.ContaMultaRenegociacao;
        }
    }
}
