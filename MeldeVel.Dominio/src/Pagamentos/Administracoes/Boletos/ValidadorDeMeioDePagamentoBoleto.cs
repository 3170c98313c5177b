/*
 * Declares the FluentValidation rules for a slip payment. The contract, business-day and bar code
 * rules call injected services, so validation can query the repositories. Every rule runs, so a
 * single call can report several messages.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Rules of a slip payment; a barcode already held by another payment is refused.
    /// </summary>
    public class ValidadorDeMeioDePagamentoBoleto : AbstractValidator<MeioDePagamentoBoleto>
    {
        public ValidadorDeMeioDePagamentoBoleto(ITodosOsPagamento todosOsPagamento, ITodosOsContratos todosOsContratos, IServicoVencimentoDiaUtil servicoVencimentoDiaUtil)
        {
            // This rule targets a bool, and NotEmpty fails on false; when no contract is found the
            // method also returns false, giving this same message.
            RuleFor(c => ValidouADataDePagamento(todosOsContratos, c.Contrato, c.CodigoDoContrato, c.DataDePagamento))
                .NotEmpty()
                .WithMessage("A data de Pagamento não pode ser menor que a data atual.");

            RuleFor(c => c.DataDePagamento)
                .NotEmpty()
                .WithMessage("Data de Pagamento é obrigatório.");

            // NotEmpty on an int fails for 0, so a zero contract code counts as missing.
            RuleFor(c => c.CodigoDoContrato)
                .NotEmpty()
                .WithMessage("Contrato não informado!");

            RuleFor(c => c.FormaDePagamentoBanco)
                .NotEqual(TiposDeFormaDePagamentoBancoEnum.NaoConfigurada)
                .WithMessage("A forma de pagamento no Banco não pode ser vazia.");

            // Skipped for an unset date, which the required rule above already reports, so only
            // one message appears.
            RuleFor(c => c.DataDePagamento)
                .Must(servicoVencimentoDiaUtil.EhDiaUtil)
                .When(c => c.DataDePagamento != DateTime.MinValue)
                .WithMessage("A data de Pagamento deve ser um dia útil.");

            RuleFor(c => c.LinhaDigitavel)
                .NotEmpty()
                .WithMessage("Linha digitável não informada!");

            // When BoletoSemValor is set, a zero or missing amount is allowed.
            RuleFor(c => c.ValorDoBoleto)
                .GreaterThan(0)
                .When(c => !c.BoletoSemValor)
                .WithMessage("Valor do Boleto não informado!");

            // The repository is queried only for a non-empty bar code.
            RuleFor(c => c.CodigoBarras)
                .Must(codigoBarras => !todosOsPagamento.ExisteParaOCodigoDeBarras(codigoBarras))
                .When(c => !string.IsNullOrEmpty(c.CodigoBarras))
                .WithMessage(c => $"Já existe um pagamento para o código de barras [{c.CodigoBarras}].");
        }

        private static bool ValidouADataDePagamento(ITodosOsContratos todosOsContratos, ContratoBancarioDePagamento contratoDoMeio, int codigoDoContrato, DateTime dataDePagamento)
        {
            // An attached contract takes priority; the repository is queried only when it is null.
            var contrato = contratoDoMeio ?? todosOsContratos.ObterPor(codigoDoContrato);
            if (contrato == null)
                return false;

            // Compared against today at midnight: any time on today passes, while yesterday fails
            // unless the contract allows retroactive payment.
            return contrato.PermitirPagamentoRetroativo || dataDePagamento >= DateTime.Today;
        }
    }
}
