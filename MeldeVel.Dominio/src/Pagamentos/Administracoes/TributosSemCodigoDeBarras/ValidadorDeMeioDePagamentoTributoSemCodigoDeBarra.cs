/*
 * Registers its FluentValidation rules once in the constructor, capturing the company details,
 * holiday table and contract lookup so that every Validate call reuses them. Each rule is checked
 * on its own and all failures are collected, so one object can report several messages at once,
 * including the contract and bank payment form checks.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras
{
    /// <summary>
    /// Rules of a tax paid without barcode: the payment date must be a working day of the
    /// company's holiday table and the principal and the revenue code must be given.
    /// </summary>
    public class ValidadorDeMeioDePagamentoTributoSemCodigoDeBarra : AbstractValidator<MeioDePagamentoTributoSemCodigoDeBarra>
    {
        public ValidadorDeMeioDePagamentoTributoSemCodigoDeBarra(IDetalhesDaEmpresa detalhesDaEmpresa, ITodosOsDetalhesDoFeriado todosOsDetalhesDoFeriado, ITodosOsContratos todosOsContratos)
        {
            RuleFor(c => c.DataDePagamento)
                .NotEmpty()
                .WithMessage("Data de Pagamento é obrigatório.");

            // Skipped when the date is unset, leaving the NotEmpty rule above as the only message
            // for a missing date instead of also running the working-day check on
            // DateTime.MinValue.
            RuleFor(c => c.DataDePagamento)
                .Must(data => ValidadorDeMeioDePagamentoPixQrCode.EhDiaUtil(detalhesDaEmpresa, todosOsDetalhesDoFeriado, data))
                .When(c => c.DataDePagamento != DateTime.MinValue)
                .WithMessage("A data de Pagamento deve ser um dia útil.");

            // Calls the contract lookup on every validation; the rule passes only when ObterPor
            // returns an object for the code.
            RuleFor(c => c.CodigoDoContrato)
                .Must(codigo => todosOsContratos.ObterPor(codigo) != null)
                .WithMessage("Contrato não informado!");

            // Zero and negative amounts both fail.
            RuleFor(c => c.ValorPrincipal)
                .GreaterThan(0)
                .WithMessage("Valor principal do tributo não informado!");

            RuleFor(c => c.CodigoDaReceita)
                .NotEmpty()
                .WithMessage("Código da receita não informado!");

            RuleFor(c => c.FormaDePagamentoBanco)
                .NotEqual(TiposDeFormaDePagamentoBancoEnum.NaoConfigurada)
                .WithMessage("A forma de pagamento no Banco não pode ser vazia.");
        }
    }
}
