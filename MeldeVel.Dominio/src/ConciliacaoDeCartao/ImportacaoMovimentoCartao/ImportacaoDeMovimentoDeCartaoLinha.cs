/*
 * Maps one acquirer movement row of IV_IB_ImportacaoDeMovimentoDeCartaoLinha through LinqToDB.
 * Status, Origem and TipoDeMovimento are int columns, each with an unmapped enum wrapper that just
 * casts both ways, so the stored number is what counts. ImportacaoId ties the line to its import
 * and is the key the line repository uses to read, restatus or remove lines in bulk.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// One movement of an imported card statement, as the acquirer sent it, before it becomes a
    /// MovimentoDeCartao.
    /// </summary>
    [Table(Name = "IV_IB_ImportacaoDeMovimentoDeCartaoLinha")]
    public class ImportacaoDeMovimentoDeCartaoLinha
    {
        /// <summary>
        /// Id is an identity column, so the database assigns it on insert.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)] public int Id { get; set; }
        [Column] public int ImportacaoId { get; set; }
        [Column] public int Status { get; set; }
        [NotColumn] public StatusDoMovimentoDeCartaoEnum StatusEnum { get => (StatusDoMovimentoDeCartaoEnum)Status; set => Status = (int)value; }
        [Column] public int Origem { get; set; }
        /// <summary>
        /// Origem holds a TipoDeConciliacao, the same enum TipoDeExtratoDoContrato keeps in Tipo,
        /// so the two can be compared as ints.
        /// </summary>
        [NotColumn] public TipoDeConciliacao OrigemEnum { get => (TipoDeConciliacao)Origem; set => Origem = (int)value; }
        [Column] public int TipoDeMovimento { get; set; }
        [NotColumn] public TipoDeMovimentoCartaoEnum TipoDeMovimentoEnum { get => (TipoDeMovimentoCartaoEnum)TipoDeMovimento; set => TipoDeMovimento = (int)value; }
        [Column] public string Operadora { get; set; }
        [Column] public int FilialId { get; set; }
        [Column] public int ContratoCodigo { get; set; }
        [Column] public string NumeroDoPvFilial { get; set; }
        [Column] public string NumeroDoPvAjustado { get; set; }
        [Column] public string NumeroDoResumo { get; set; }
        [Column] public string NumeroResumoAjustado { get; set; }
        /// <summary>
        /// These three dates are not nullable. If never set they hold DateTime.MinValue, whereas
        /// DataDeVencimento and DataDebitoCredito below can be null.
        /// </summary>
        [Column] public DateTime DataDoResumo { get; set; }
        [Column] public DateTime DataDoProcessamento { get; set; }
        [Column] public DateTime DataDaTransacao { get; set; }
        [Column] public string NumeroDoComprovante { get; set; }
        [Column] public string NumeroDaAutorizacao { get; set; }
        [Column] public string NumeroDoCartao { get; set; }
        /// <summary>
        /// NumeroDeParcelas is an int but NumeroDaParcela is a string, so the instalment number is
        /// compared as text and not as a number.
        /// </summary>
        [Column] public int NumeroDeParcelas { get; set; }
        [Column] public string NumeroDaParcela { get; set; }
        [Column] public DateTime? DataDeVencimento { get; set; }
        [Column] public DateTime? DataDebitoCredito { get; set; }
        [Column] public decimal ValorDaParcela { get; set; }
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
        /// <summary>
        /// DataDaCarta is kept as a string, so this class does not parse it as a date.
        /// </summary>
        [Column] public string DataDaCarta { get; set; }
        [Column] public string TipoDeTransacao { get; set; }
        [Column] public string NumeroTid { get; set; }
        [Column] public string NumeroDoPedido { get; set; }
        /// <summary>
        /// Amounts are stored as received. Nothing here derives ValorLiquidoVenda from ValorDaVenda
        /// and the fees, so consistency among them rests on whoever fills the line.
        /// </summary>
        [Column] public decimal ValorDaVenda { get; set; }
        [Column] public decimal TaxaDeAdministracao { get; set; }
        [Column] public decimal PercentualTaxaAdministracao { get; set; }
        [Column] public decimal TaxaDeAntecipacao { get; set; }
        [Column] public decimal ValorLiquidoVenda { get; set; }
        [Column] public decimal ValorDoAjuste { get; set; }
        [Column] public decimal ValorCancelado { get; set; }
        /// <summary>
        /// Unlike Status, Origem and TipoDeMovimento, this enum is mapped straight as a column with
        /// no int property behind it.
        /// </summary>
        [Column] public TipoAgrupadorNaBaixaEnum AgrupadorNaBaixa { get; set; }
        [Column] public string NumeroSerieTerminal { get; set; }
        [Column] public string Projeto { get; set; }
        [Column] public string TransacaoId { get; set; }
        /// <summary>
        /// With no name given, Column maps to the property name, so the database column is
        /// Obervacao as spelled here.
        /// </summary>
        [Column] public string Obervacao { get; set; }
    }
}
