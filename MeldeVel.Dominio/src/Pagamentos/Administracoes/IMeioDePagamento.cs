/*
 * Describes a payment method: its type, boleto segment, bank payment form, due and payment dates,
 * total, project restriction, bank, contract, revenue code and beneficiary, plus ValidateAndThrow.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using System;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface IMeioDePagamento
    {
        void ValidateAndThrow();

        /// <summary>
        /// This is the only get-only property here; every other property also has a setter.
        /// </summary>
        TiposDeMeioPagamento TipoDePagamento { get; }

        TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }

        TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get; set; }

        DateTime Vencimento { set; get; }

        DateTime DataDePagamento { set; get; }

        decimal TotalDoPagamento { get; set; }

        bool RestrigirProjeto { get; set; }

        string Projeto { get; set; }

        int TipoDePagamentoBanco { get; set; }

        TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get; set; }

        string CodigoDoBanco { get; set; }

        int CodigoDoContrato { get; set; }

        string CodigoDaReceita { get; set; }

        int BeneficiarioDePagamento { get; set; }
    }
}
