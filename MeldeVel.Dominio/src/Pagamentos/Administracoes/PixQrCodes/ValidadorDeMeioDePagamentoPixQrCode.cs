/*
 * FluentValidation rules for a Pix QR code payment. The constructor registers rules that run in
 * the order they were added, and by default all of them run and report together. Three rules reach
 * repositories: the contract lookup for the date rule, the holiday lookup for the working-day
 * rule, and the duplicate QR code lookup. EhDiaUtil is internal static, so other code in the
 * assembly can reuse the working-day test without a validator instance.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes
{
    /// <summary>
    /// Rules of a Pix QR code payment; the payment date must be a working day of the company's
    /// holiday table, and a QR code already held by another payment is refused.
    /// </summary>
    public class ValidadorDeMeioDePagamentoPixQrCode : AbstractValidator<MeioDePagamentoPixQrCode>
    {
        public ValidadorDeMeioDePagamentoPixQrCode(IDetalhesDaEmpresa detalhesDaEmpresa, ITodosOsDetalhesDoFeriado todosOsDetalhesDoFeriado, ITodosOsPagamento todosOsPagamento, ITodosOsContratos todosOsContratos)
        {
            // This rule validates a computed bool, and NotEmpty fails when the bool is false. It
            // therefore fails for a past date when the contract forbids retroactive payment. It
            // also fails, with the same message, when no contract is found.
            RuleFor(c => ValidouADataDePagamento(todosOsContratos, c.Contrato, c.CodigoDoContrato, c.DataDePagamento))
                .NotEmpty()
                .WithMessage("A data de Pagamento não pode ser menor que a data atual.");

            // NotEmpty on a DateTime fails only for default(DateTime), that is DateTime.MinValue.
            RuleFor(c => c.DataDePagamento)
                .NotEmpty()
                .WithMessage("Data de Pagamento é obrigatório.");

            // NotEmpty on an int fails for 0, so a contract code of 0 counts as missing.
            RuleFor(c => c.CodigoDoContrato)
                .NotEmpty()
                .WithMessage("Contrato não informado!");

            // Only NaoConfigurada (0) is refused. Every other value passes, including -1.
            RuleFor(c => c.FormaDePagamentoBanco)
                .NotEqual(TiposDeFormaDePagamentoBancoEnum.NaoConfigurada)
                .WithMessage("A forma de pagamento no Banco não pode ser vazia.");

            // The When guard skips the holiday query for a missing date, which the rule above
            // already reports.
            RuleFor(c => c.DataDePagamento)
                .Must(data => EhDiaUtil(detalhesDaEmpresa, todosOsDetalhesDoFeriado, data))
                .When(c => c.DataDePagamento != DateTime.MinValue)
                .WithMessage("A data de Pagamento deve ser um dia útil.");

            RuleFor(c => c.QrCodePix)
                .NotEmpty()
                .WithMessage("QR Code Pix não informado!");

            // Both 0 and negative amounts fail.
            RuleFor(c => c.ValorDoBoleto)
                .GreaterThan(0)
                .WithMessage("Valor do Pagamento não informado!");

            // This rule runs only when QrCodePix is present, because an empty value is already
            // reported above. With a TxId, the lookup matches on LinkUrlPix and TxId. Without one,
            // it matches on the QR code text.
            RuleFor(c => c.QrCodePix)
                .Must((c, qrCode) => string.IsNullOrEmpty(c.TxId)
                    ? !todosOsPagamento.ExisteParaOQrCodePix(qrCode)
                    : !todosOsPagamento.ExisteParaOQrCodePix(c.LinkUrlPix, c.TxId))
                .When(c => !string.IsNullOrEmpty(c.QrCodePix))
                .WithMessage("Já existe um pagamento para este QR Code Pix.");
        }

        /// <summary>
        /// Saturdays, Sundays and the dates of the company's holiday table are not working days.
        /// </summary>
        internal static bool EhDiaUtil(IDetalhesDaEmpresa detalhesDaEmpresa, ITodosOsDetalhesDoFeriado todosOsDetalhesDoFeriado, DateTime data)
        {
            // The weekday test uses the date as given, so its time part does not matter.
            if (data.DayOfWeek == DayOfWeek.Saturday || data.DayOfWeek == DayOfWeek.Sunday)
                return false;

            // Without company details or a holiday table code, only weekends count as non-working
            // days.
            var tabelaDeFeriados = detalhesDaEmpresa.Obter()?.CodigoDaTabelaDeFeriado;
            // Date strips the time, so a Monday at 15:30 is looked up as that Monday at midnight.
            // A day counts as working only when the table has no entry for it.
            return string.IsNullOrEmpty(tabelaDeFeriados) || todosOsDetalhesDoFeriado.ObterPorData(tabelaDeFeriados, data.Date) == null;
        }

        private static bool ValidouADataDePagamento(ITodosOsContratos todosOsContratos, ContratoBancarioDePagamento contratoDoMeio, int codigoDoContrato, DateTime dataDePagamento)
        {
            // An attached contract takes priority; the repository is queried only when it is null.
            var contrato = contratoDoMeio ?? todosOsContratos.ObterPor(codigoDoContrato);
            // A missing contract makes the date rule fail.
            if (contrato == null)
                return false;

            // Today is local midnight, so any time today passes. For example, yesterday's date
            // fails unless PermitirPagamentoRetroativo is true.
            return contrato.PermitirPagamentoRetroativo || dataDePagamento >= DateTime.Today;
        }
    }
}
