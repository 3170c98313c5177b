/*
 * Maps one card movement, a row of IV_IB_MovimentosDeCartao, through LinqToDB: [Column] properties
 * are read and written, and [NotColumn] ones live only in memory. The integer columns for status,
 * origin and movement type get enum views that cast both ways over the same field.
 * CalcularComissaoEtarifa takes the contract's products and instalment rates, picks a product and
 * fills in the contracted percentage, the contracted fee and the difference from the fee charged.
 * Those three are not columns, so a freshly loaded movement has them at zero until the method
 * runs. Setting MotivosDeAjuste can copy the reason's account into ContaContabilAjuste.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    [Table(Name = "IV_IB_MovimentosDeCartao")]
    public class MovimentoDeCartao
    {
        /// <summary>
        /// Selecionado and the other [NotColumn] members are never read from or written to the
        /// table, so after a load they hold their defaults (false, 0, null) until code sets them.
        /// </summary>
        [NotColumn] public bool Selecionado { get; set; }
        /// <summary>
        /// Identity key: the database generates it, so it is not sent on insert, and a new unsaved
        /// movement has 0.
        /// </summary>
        [Column("Id", IsIdentity = true, IsPrimaryKey = true)] public int Id { get; set; }
        [Column] public int Status { get; set; }
        /// <summary>
        /// The cast accepts any stored int, so a status with no enum member gives an unnamed enum
        /// value instead of an error. Setting the enum writes straight into Status, which is the
        /// persisted column.
        /// </summary>
        [NotColumn] public StatusDoMovimentoDeCartaoEnum StatusEnum { get => (StatusDoMovimentoDeCartaoEnum)Status; set => Status = (int)value; }
        [Column] public int ImportacaoLinhaId { get; set; }
        [Column] public int Identificado { get; set; }
        [Column] public int Reconhecido { get; set; }
        [Column] public int Origem { get; set; }
        /// <summary>
        /// Same two-way cast over Origem as StatusEnum over Status.
        /// </summary>
        [NotColumn] public TipoDeConciliacao OrigemEnum { get => (TipoDeConciliacao)Origem; set => Origem = (int)value; }
        [Column] public int TipoDeMovimento { get; set; }
        [NotColumn] public TipoDeMovimentoCartaoEnum TipoDeMovimentoEnum { get => (TipoDeMovimentoCartaoEnum)TipoDeMovimento; set => TipoDeMovimento = (int)value; }
        [Column] public string ConsolidadorCodigo { get; set; }
        [Column] public string Operadora { get; set; }
        [Column] public int FilialId { get; set; }
        [Column] public int ContratoCodigo { get; set; }
        [Column] public DateTime DataDoExtrato { get; set; }
        [Column] public string NumeroDoPvFilial { get; set; }
        [Column] public string NumeroDoPvAjustado { get; set; }
        [Column] public string NumeroDoResumo { get; set; }
        [Column] public string NumeroResumoAjustado { get; set; }
        [Column] public DateTime DataDoResumo { get; set; }
        [Column] public DateTime DataDoProcessamento { get; set; }
        [Column] public DateTime DataDaTransacao { get; set; }
        [Column] public string NumeroDoComprovante { get; set; }
        [Column] public string NumeroDaAutorizacao { get; set; }
        [Column] public string NumeroDoCartao { get; set; }
        [Column] public int NumeroDeParcelas { get; set; }
        [Column] public string NumeroDaParcela { get; set; }
        [Column] public DateTime? DataDeVencimento { get; set; }
        [Column] public DateTime? DataDebitoCredito { get; set; }
        [Column] public decimal ValorDaParcela { get; set; }
        /// <summary>
        /// Rebuilds the gross instalment by adding both fees back to the net instalment: 97.50 net
        /// with 2.00 administration and 0.50 advance fee gives 100.00. It is computed on each read
        /// and never stored.
        /// </summary>
        [NotColumn] public decimal ValorBrutoDaParcela => ValorDaParcela + TaxaDeAdministracao + TaxaDeAntecipacao;    
        [Column] public string StatusDoCredito { get; set; }
        [Column] public string Banco { get; set; }
        [Column] public string Agencia { get; set; }
        [Column] public string ContaCorrente { get; set; }
        [Column] public string NumeroOrdemDebitoCredito { get; set; }
        [Column] public string MotivoAjuste { get; set; }
        [Column] public string Natureza { get; set; }
        [Column] public string TipoDeAjuste { get; set; }
        [Column] public string TipoDeCaptura { get; set; }
        [Column] public string Bandeira { get; set; }
        [Column] public string Produto { get; set; }
        [Column] public string NumeroDoProcesso { get; set; }
        [Column] public string NumeroDaCarta { get; set; }
        [Column] public string DataDaCarta { get; set; }
        [Column] public string TipoDeTransacao { get; set; }
        [Column] public string NumeroTid { get; set; }
        [Column] public string NumeroDoPedido { get; set; }
        [Column] public decimal ValorDaVenda { get; set; }
        [Column] public decimal TaxaDeAdministracao { get; set; }
        [Column] public decimal PercentualTaxaAdministracao { get; set; }
        [Column] public decimal TaxaDeAntecipacao { get; set; }
        [Column] public decimal ValorLiquidoVenda { get; set; }
        [Column] public decimal ValorDoAjuste { get; set; }
        [Column] public decimal ValorCancelado { get; set; }
        [Column] public int ComprovanteDeCartaoCodigo { get; set; }
        [Column] public int ComprovanteDeCartaoLinhaId { get; set; }
        [Column] public string CodigoDoParceiro { get; set; }
        [Column] public string NomeDoParceiro { get; set; }
        [Column] public decimal ComprovanteDeCartaoValor { get; set; }
        [Column] public int LancamentoContabilId { get; set; }
        [Column] public int DepositoFinanceiroId { get; set; }
        [Column] public int ConciliadoManual { get; set; }
        [Column] public TipoAgrupadorNaBaixaEnum AgrupadorNaBaixa { get; set; }
        [Column] public string NumeroSerieTerminal { get; set; }
        [Column] public string Projeto { get; set; }
        [NotColumn] public string ProjetoContaAReceber { get; set; }
        [NotColumn] public bool ExigeProjeto { get; set; }
        [Column] public int LancamentoContabilDeTaxaId { get; set; }
        [Column] public bool AlteracaoManual { get; set; }
        [Column] public string UsuarioAlteracaoManual { get; set; }
        [NotColumn] public string Observacoes { get; set; }
        [Column] public string ObservacaoMovimento { get; set; }
        [NotColumn] public string ContaContabilAjuste { get; set; }
        /// <summary>
        /// The consolidator's adjustment reason matched to the movement, when the consolidator
        /// posts adjustments to the reason's account: a reason with an account sets
        /// ContaContabilAjuste, which the adjustment entries use before the contract's account.
        /// </summary>
        [NotColumn]
        public MotivoDeAjuste.MotivoDeAjusteDaOperadora MotivosDeAjuste
        {
            get => _motivosDeAjuste;
            set
            {
                _motivosDeAjuste = value;
                // Only a non-blank account overwrites ContaContabilAjuste. Setting null, or a
                // reason without an account, keeps whatever account was there and does not clear
                // it.
                if (!string.IsNullOrWhiteSpace(value?.ContaContabil))
                    ContaContabilAjuste = value.ContaContabil;
            }
        }
        private MotivoDeAjuste.MotivoDeAjusteDaOperadora _motivosDeAjuste;
        [Column] public bool ProcessadoPeloServico { get; set; }
        [NotColumn] public string Comprovante { get; set; }
        [NotColumn] public string ContaContabilAjusteContraPartida { get; set; }
        [Column] public DateTime? DataProcessamentoPeloServico { get; set; }
        [Column] public string TransacaoId { get; set; }
        [NotColumn] public decimal ValorDaDivergencia { get; set; }
        [NotColumn] public decimal ValorBaixadoNoDeposito { get; set; }
        [NotColumn] public bool ConciliadoComDivergencia { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add to it or enumerate it without a null check
        /// unless someone assigns null.
        /// </summary>
        [NotColumn] public List<ComprovanteDeCartaoSap> ComprovantesDoResumo { get; set; } = new List<ComprovanteDeCartaoSap>();
        /// <summary>
        /// A percentage as a whole number, for example 2 for 2%, because CalcularComissaoEtarifa
        /// divides it by 100.
        /// </summary>
        [NotColumn] public decimal PercentualTaxaContratada { get; set; }
        [NotColumn] public decimal ValorTaxaContratada { get; set; }
        [NotColumn] public decimal DiferencaTaxaContratada { get; set; }

        /// <summary>
        /// The administration fee the contract's product sets for this movement: the instalment
        /// rate for more than one instalment, else the single-payment rate, over the sale value;
        /// and how much the fee the acquirer charged differs from it. For example, a sale of 100.00
        /// at a contracted 2% charged 2.50 gives 2.00 contracted and a difference of 0.50. With no
        /// product, nothing is contracted and the whole fee charged is the difference.
        /// </summary>
        public void CalcularComissaoEtarifa(List<ProdutoDoContrato> produtosDoContrato, List<TaxaParcelamento> taxasParcelamento)
        {
            // Prefers the first product that has at least one instalment rate in
            // taxasParcelamento, or simply the first product when that list is empty. If none
            // qualifies it falls back to the first product, and an empty product list leaves
            // produto null. The instalment rates only steer this choice and are not used in the
            // percentage.
            var produto = produtosDoContrato.FirstOrDefault(p => taxasParcelamento.Count == 0 || taxasParcelamento.Any(t => t.ProdutoId == p.Id))
                          ?? produtosDoContrato.FirstOrDefault();
            // More than one instalment uses the instalment rate; 0 or 1 instalment uses the
            // single-payment rate.
            PercentualTaxaContratada = produto == null ? 0 : NumeroDeParcelas > 1 ? produto.TaxaDeAdministracaoDoParcelado : produto.TaxaDeAdministracao;
            // Math.Round without a mode rounds midpoints to even: a sale of 1.00 at 0.5% gives
            // 0.005, stored as 0.00, and 333.25 at 1.5% gives 4.99875, stored as 5.00.
            ValorTaxaContratada = Math.Round(ValorDaVenda * PercentualTaxaContratada / 100, 2);
            // Positive when the acquirer charged more than contracted and negative when it charged
            // less; for example, 1.80 charged against 2.00 contracted gives -0.20.
            DiferencaTaxaContratada = TaxaDeAdministracao - ValorTaxaContratada;
        }
    }
}
