/*
 * A transfer payment means. It holds the payee account, bank and Pix details that callers fill,
 * and ValidateAndThrow passes the whole object to the injected FluentValidation validator.
 * ObterTiposTransacoesDisponiveis resolves the contract and the supplier's account, compares their
 * bank codes, and returns the transfer kinds that fit. AtualizarMeioDePagamento is the only way to
 * change TipoDePagamento after construction. TipoDePagamentoBancoEnum and TipoDePagamentoBanco are
 * two views of the same int.
 */
using System;
using System.Collections.Generic;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    public class MeioDePagamentoTransferencia : IMeioDePagamento
    {
        public string CodigoDaReceita { get; set; }
        public DateTime Vencimento { get; set; }
        /// <summary>
        /// If this is null, ValidateAndThrow fails with a NullReferenceException instead of a
        /// validation error.
        /// </summary>
        private readonly IValidator<MeioDePagamentoTransferencia> _validator;

        public MeioDePagamentoTransferencia(IValidator<MeioDePagamentoTransferencia> validator)
        {
            _validator = validator;
        }

        public void ValidateAndThrow()
        {
            _validator.ValidateAndThrow(this);
        }

        /// <summary>
        /// This starts as Transferencia. The private setter means only AtualizarMeioDePagamento can
        /// change it.
        /// </summary>
        public TiposDeMeioPagamento TipoDePagamento { get; private set; } = TiposDeMeioPagamento.Transferencia;

        /// <summary>
        /// The kinds of transfer this payment can take: a credit in account within the contract's
        /// bank, DOC or TED to another bank, and the Pix of either when the supplier's account has
        /// a Pix key.
        /// </summary>
        public List<TiposDeTransferenciaEnum> ObterTiposTransacoesDisponiveis(ITodosOsContratos todosOsContratos, MeldeVel.Dominio.Parceiros.ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro)
        {
            // An attached Contrato takes priority. The repository is queried only for a positive
            // code, so 0 or a negative code means no contract.
            var contrato = Contrato ?? (CodigoDoContrato > 0 ? todosOsContratos.ObterPor(CodigoDoContrato) : null);
            // The supplier's account is read only for a positive code. Otherwise the payment's own
            // bank code and Pix key are used.
            var conta = CodigoDaContaDoFornecedor > 0 ? todasAsContasBancariasDoParceiro.ObterPor(CodigoDaContaDoFornecedor) : null;
            // The account's Pix key wins, and ChavePix is used only when there is no account or
            // its key is null. An account key that is empty and not null suppresses the fallback,
            // so no Pix kind is offered.
            var temChavePix = !string.IsNullOrEmpty(conta?.ChavePix ?? ChavePix);
            // Without a contract the result is an empty list, even if a Pix key exists.
            if (contrato == null) return new List<TiposDeTransferenciaEnum>();

            // Null bank codes count as empty, and the comparison is exact string equality. For
            // example, contract "1" with account bank "1" gives [CreditoEmConta] plus
            // PIXTransferenciaProprioBanco when there is a key. Contract "1" with account bank
            // "01" counts as another bank, giving [DOC, TED_CIP]. Two null codes count as the same
            // bank.
            var mesmoBanco = (contrato.CodigoDoBanco ?? "") == (conta?.CodigoDoBanco ?? CodigoDoBanco ?? "");
            var tipos = mesmoBanco
                ? new List<TiposDeTransferenciaEnum> { TiposDeTransferenciaEnum.CreditoEmConta }
                : new List<TiposDeTransferenciaEnum> { TiposDeTransferenciaEnum.DOC, TiposDeTransferenciaEnum.TED_CIP };
            // The Pix kind is always added last, after the bank transfer kinds.
            if (temChavePix)
                tipos.Add(mesmoBanco ? TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco : TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
            return tipos;
        }


        /// <summary>
        /// A transfer is either a bank transfer or a Pix transfer; the method says which.
        /// </summary>
        public void AtualizarMeioDePagamento(TiposDeMeioPagamento tipoDePagamento)
        {
            // Any value is accepted, and nothing here checks that it is one of the transfer kinds.
            TipoDePagamento = tipoDePagamento;
        }

        /// <summary>
        /// This casts both ways without a range check, so an unmatched int gives an undefined enum
        /// value.
        /// </summary>
        public TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get => (TipoDePagamentoBancoEnum)TipoDePagamentoBanco; set => TipoDePagamentoBanco = (int)value; }

        public int BeneficiarioDePagamento { get; set; }
        /// <summary>
        /// This is used only when there is no supplier account or the account's key is null.
        /// </summary>
        public string ChavePix { get; set; }
        public decimal TotalDescontos { get; set; }
        /// <summary>
        /// Only a positive value triggers the account lookup in ObterTiposTransacoesDisponiveis.
        /// </summary>
        public int CodigoDaContaDoFornecedor { get; set; }
        /// <summary>
        /// This is the fallback payee bank, compared with the contract's bank only when the
        /// supplier account or its bank code is missing.
        /// </summary>
        public string CodigoDoBanco { get; set; }
        public int CodigoDoContrato { get; set; }
        public int CodigoDoTipoDeTransferencia { get; set; }
        public string CodigoSwiftContaParceiro { get; set; }
        public MeldeVel.Dominio.Pagamentos.Bancos.ConfiguracaoDeBanco ConfiguracaoDeBanco { get; set; }
        /// <summary>
        /// When this is set, ObterTiposTransacoesDisponiveis uses it and does not look up
        /// CodigoDoContrato.
        /// </summary>
        public ContratoBancarioDePagamento Contrato { get; set; }
        public DateTime DataDePagamento { get; set; }
        public string FinalidadeDoDocOuTed { get; set; }
        public TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get; set; }
        public string IBAN { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public string IdentificadorTedJudicial { get; set; }
        public int ItemDeFormulario { get; set; }
        public bool NaoValidarCredito { get; set; }
        public string NumeroDaAgencia { get; set; }
        public string NumeroDaConta { get; set; }
        public string Observacoes { get; set; }
        public string Operacao { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public string Projeto { get; set; }
        public bool RestrigirProjeto { get; set; }
        public TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }
        public decimal TaxaAntecipacao { get; set; }
        public MeldeVel.Infra.Arquivos.Bancos.TipoChavePixEnum TipoChavePix { get; set; }
        public MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum TipoContaFornecedor { get; set; }
        public int TipoDePagamentoBanco { get; set; }
        /// <summary>
        /// This is a separate value from CodigoDoTipoDeTransferencia, and nothing in the class
        /// keeps the two in step.
        /// </summary>
        public Transferencia.TiposDeTransferenciaEnum TipoDeTransferencia { get; set; }
        public int TipoDoBoleto { get; set; }
        public decimal TotalDoPagamento { get; set; }
    }
}
