/*
 * FluentValidation validator for a BaixarContaAReceber write-off. Rules outside any RuleSet form
 * the default set and check payment type, installments, dates and balances; the four named sets
 * add the cheque, transfer, cash and cheque-plus-cash checks. As FluentValidation does, a named
 * set runs only when the caller names it, and naming only a set skips the default rules unless
 * default is named too.
 */
using System.Linq;
using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public class ValidadorBaixaContaAReceber : AbstractValidator<BaixarContaAReceber>
    {
        public ValidadorBaixaContaAReceber()
        {
            RuleFor(c => c)
                .Must(ValidaTipoDoMeioPagamento)
                .WithMessage("Tipo do meio de pagamento não informado!");

            RuleSet("CONTAS_A_RECEBER_CHEQUE", () =>
            {
                // Each RuleFor here is a separate rule, so all run even if the first finds no
                // cheques; with an empty list the date and account checks pass and the total check
                // passes only when ValorTotalDoPagamento is zero.
                RuleFor(c => c)
                   .Must(ValidaMeioPagamentoCheque)
                   .WithMessage("Não foi configurado nenhum parâmetro para pagamento com cheque!");

                RuleFor(c => c)
                    .Must(ValidaMeioDePagamentoChequeDataVencimento)
                    .WithMessage("Data vencimento do cheque não informada!");

                RuleFor(c => c)
                    .Must(ValidaMeioDePagamentoChequeContaBancaria)
                    .WithMessage("Conta Bancária do cheque não informada!");

                RuleFor(c => c)
                    .Must(ValidaMeioDePagamentoChequeValorTotalPagamento)
                    .WithMessage("Valor(es) do(s) cheque(s) não corresponde com total do pagamento!");

                RuleFor(c => c.ContaContabilCheque)
                    .NotEmpty()
                    .WithMessage("Conta contábil cheque não informada!");
            });

            RuleSet("CONTAS_A_RECEBER_TRANSF", () =>
            {
                RuleFor(c => c.ContaContabilTransf)
                    .NotEmpty()
                    .WithMessage("Conta contábil de transferência não informada!");

                RuleFor(c => c.DataTransferencia)
                    .NotEmpty()
                    .WithMessage("Data da transferência não informada!");
            });

            RuleSet("CONTAS_A_RECEBER_DINHEIRO", () =>
            {
                RuleFor(c => c.ContaContabilDinheiro)
                    .NotEmpty()
                    .WithMessage("Conta contábil de dinheiro não informada!");
            });

            // Unlike the cheque set this one does not require any cheque, so with none the cash
            // total alone must equal the payment total.
            RuleSet("CONTAS_A_RECEBER_CHEQUE_DINHEIRO", () =>
            {
                RuleFor(c => c.ContaContabilDinheiro)
                    .NotEmpty()
                    .WithMessage("Conta contábil de dinheiro não informada!");

                // NotEmpty on a number fails for zero, so a cheque-plus-cash write-off needs some
                // cash.
                RuleFor(c => c.ValorTotalDinheiro)
                    .NotEmpty()
                    .WithMessage("Valor Total de dinheiro não informada!");

                RuleFor(c => c)
                    .Must(ValidaMeioDePagamentoChequeDataVencimento)
                    .WithMessage("Data vencimento do cheque não informada!");

                RuleFor(c => c)
                    .Must(ValidaMeioDePagamentoChequeContaBancaria)
                    .WithMessage("Conta Bancária do cheque não informada!");

                RuleFor(c => c.ContaContabilCheque)
                    .NotEmpty()
                    .WithMessage("Conta contábil cheque não informada!");

                RuleFor(c => c)
                    .Must(ValidaMeioDePagamentoChequeDinheiroValorTotalPagamento)
                    .WithMessage("Valor(es) do(s) cheque(s) + total em dinheiro não corresponde com total do pagamento!");
            });

            RuleFor(c => c.Parcelas)
                .NotEmpty()
                .WithMessage("Deve ser incluído ao menos uma parcela.");

            RuleFor(c => c.DataDocumento)
                .NotEmpty()
                .WithMessage("Data do documento não informada!");

            RuleFor(c => c.DataVencimento)
                .NotEmpty()
                .WithMessage("Data de vencimento não informada!");

            RuleFor(c => c.DataLancamento)
                .NotEmpty()
                .WithMessage("Data de lançamento não informada!");

            RuleFor(c => c)
                .Must(ValidaValorDoPagamento)
                .WithMessage("Valor do pagament(o)s maior que o sald(o)s d(a)s parcel(a)s");

            RuleFor(c => c)
                .Must(ValidaValorDaParcelas)
                .WithMessage("Saldos das parcelas não pode ser menor ou igual a zero, para baixa agrupada do mesmo parceiro!");

            RuleFor(c => c)
                .Must(ValidaValorDaParcelasAgrupadaParceiro)
                .WithMessage("Não é permitido baixar parcelas agrupada com parceiros diferentes!");
        }

        /// <summary>
        /// Passes at once when every installment has a positive balance. If any balance is zero or
        /// negative, all installments must share one CodigoParceiro and the balances must still sum
        /// above zero: saldos 100 and -20 for one partner give 80 and pass, while the same saldos
        /// for two partners fail.
        /// </summary>
        private bool ValidaValorDaParcelasAgrupadaParceiro(BaixarContaAReceber contaAReceber)
        {
            if (!contaAReceber.Parcelas.Exists(c => c.SaldoParcela <= 0)) return true;

            return contaAReceber.Parcelas.GroupBy(c => c.CodigoParceiro).ToList().Count() == 1 &&
                contaAReceber.Parcelas.Sum(c => c.SaldoParcela) > 0;
        }

        /// <summary>
        /// Sums over all installments, so offsetting balances fail: 50 and -50 give 0.
        /// </summary>
        private bool ValidaValorDaParcelas(BaixarContaAReceber contaAReceber)
        {
            return contaAReceber.Parcelas.Sum(c => c.SaldoParcela) > 0;
        }

        /// <summary>
        /// Exact equality: cheques 300 and 200 plus cash 100 match a total of 600, but a total of
        /// 600.01 fails.
        /// </summary>
        private bool ValidaMeioDePagamentoChequeDinheiroValorTotalPagamento(BaixarContaAReceber baixarContaAReceber)
        {
            return baixarContaAReceber.Cheques.Sum(c => c.Valor) + baixarContaAReceber.ValorTotalDinheiro == baixarContaAReceber.ValorTotalDoPagamento;
        }

        /// <summary>
        /// Compares totals, not each installment: TotalAPagar 150 and 50 against SaldoParcela 100
        /// and 100 gives 200 &lt;= 200 and passes, though the first installment alone pays more
        /// than its balance.
        /// </summary>
        private bool ValidaValorDoPagamento(BaixarContaAReceber contaAReceber)
        {
            return contaAReceber.Parcelas.Sum(c => c.TotalAPagar) <= contaAReceber.Parcelas.Sum(c => c.SaldoParcela);
        }

        /// <summary>
        /// Casting to uint compares the raw underlying value, so only the enum member equal to
        /// zero, or an unset field, fails.
        /// </summary>
        private bool ValidaTipoDoMeioPagamento(BaixarContaAReceber baixarContaAReceber)
        {
            return (uint)baixarContaAReceber.TipoDeBaixaContaAReceberEnum != 0;
        }

        private bool ValidaMeioDePagamentoChequeValorTotalPagamento(BaixarContaAReceber baixarContaAReceber)
        {
            return baixarContaAReceber.Cheques.Sum(c => c.Valor) == baixarContaAReceber.ValorTotalDoPagamento;
        }

        /// <summary>
        /// A cheque whose DataVencimento equals DateTime.MinValue counts as missing its due date;
        /// an empty list passes.
        /// </summary>
        private bool ValidaMeioDePagamentoChequeDataVencimento(BaixarContaAReceber baixarContaAReceber)
        {
            return !baixarContaAReceber.Cheques.Exists(c => c.DataVencimento == System.DateTime.MinValue);
        }

        private bool ValidaMeioDePagamentoChequeContaBancaria(BaixarContaAReceber baixarContaAReceber)
        {
            return !baixarContaAReceber.Cheques.Exists(c => string.IsNullOrEmpty(c.ContaCorrente));
        }

        /// <summary>
        /// Fails for a null or an empty Cheques list.
        /// </summary>
        private bool ValidaMeioPagamentoCheque(BaixarContaAReceber baixarContaAReceber)
        {
            return baixarContaAReceber.Cheques != null && baixarContaAReceber.Cheques.Any();
        }
    }
}
