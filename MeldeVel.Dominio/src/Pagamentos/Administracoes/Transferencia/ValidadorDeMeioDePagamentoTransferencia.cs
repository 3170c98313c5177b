/*
 * FluentValidation rules are built once in the constructor, which receives the repositories the
 * rules query on each validation. Besides checking that fields are present, the rules check the
 * payment date against a contract: the one attached to the payment, or else the one found by its
 * code.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    /// <summary>
    /// Rules of a transfer payment: the payee account must be given, or the Pix key for a Pix
    /// transfer, and the bank of a bank transfer must have a configuration.
    /// </summary>
    public class ValidadorDeMeioDePagamentoTransferencia : AbstractValidator<MeioDePagamentoTransferencia>
    {
        public ValidadorDeMeioDePagamentoTransferencia(ITodasAsConfiguracaoesDeBancos todasAsConfiguracaoesDeBancos, ITodosOsContratos todosOsContratos, ITodosOsParametros todosOsParametros)
        {
            // NotEmpty on a bool fails on false, its default. The rule fails when the date is in
            // the past on a contract without retroactive payment, and also when no contract is
            // found at all.
            RuleFor(c => ValidouADataDePagamento(todosOsContratos, c.Contrato, c.CodigoDoContrato, c.DataDePagamento))
                .NotEmpty()
                .WithMessage("A data de Pagamento não pode ser menor que a data atual.");

            // NotEmpty fails on default(DateTime), that is, a date that was never set.
            RuleFor(c => c.DataDePagamento)
                .NotEmpty()
                .WithMessage("Data de Pagamento é obrigatório.");

            RuleFor(c => c.CodigoDoContrato)
                .NotEmpty()
                .WithMessage("Contrato não informado!");

            // Any configured form passes; only NaoConfigurada fails.
            RuleFor(c => c.FormaDePagamentoBanco)
                .NotEqual(TiposDeFormaDePagamentoBancoEnum.NaoConfigurada)
                .WithMessage("A forma de pagamento no Banco não pode ser vazia.");

            // Zero and negative totals fail.
            RuleFor(c => c.TotalDoPagamento)
                .GreaterThan(0)
                .WithMessage("Valor do Pagamento não informado!");

            // The key is asked for only on a Pix transfer with no account number. A Pix payment
            // with account "12345" and no key passes; a Pix payment with neither fails with this
            // message.
            RuleFor(c => c.ChavePix)
                .NotEmpty()
                .When(c => c.TipoDePagamento == TiposDeMeioPagamento.PixTransferencia && string.IsNullOrEmpty(c.NumeroDaConta))
                .WithMessage("Chave Pix ou conta do favorecido não informada!");

            // This rule and the two below apply to every type except Pix transfer, so a Pix
            // transfer never needs an account, a branch or a bank configuration.
            RuleFor(c => c.NumeroDaConta)
                .NotEmpty()
                .When(c => c.TipoDePagamento != TiposDeMeioPagamento.PixTransferencia)
                .WithMessage("Conta do favorecido não informada!");

            RuleFor(c => c.NumeroDaAgencia)
                .NotEmpty()
                .When(c => c.TipoDePagamento != TiposDeMeioPagamento.PixTransferencia)
                .WithMessage("Agência do favorecido não informada!");

            // ObterPor runs on every validation, and a null result means the bank has no
            // configuration.
            RuleFor(c => c.CodigoDoBanco)
                .Must(codigoDoBanco => todasAsConfiguracaoesDeBancos.ObterPor(codigoDoBanco) != null)
                .When(c => c.TipoDePagamento != TiposDeMeioPagamento.PixTransferencia)
                .WithMessage(c => $"Banco [{c.CodigoDoBanco}] do favorecido sem configuração!");
        }

        /// <summary>
        /// Returns true when the contract allows retroactive payment or the date is today or later.
        /// DateTime.Today is midnight, so any time today passes while yesterday at 23:59 fails.
        /// Returns false when no contract is found.
        /// </summary>
        private static bool ValidouADataDePagamento(ITodosOsContratos todosOsContratos, ContratoBancarioDePagamento contratoDoMeio, int codigoDoContrato, DateTime dataDePagamento)
        {
            // An attached contract takes priority; the repository is queried only when it is null.
            var contrato = contratoDoMeio ?? todosOsContratos.ObterPor(codigoDoContrato);
            if (contrato == null)
                return false;

            return contrato.PermitirPagamentoRetroativo || dataDePagamento >= DateTime.Today;
        }
    }
}
