/*
 * Creates, on a database that lacks it, the table of payment instalments. It has an identity key
 * named Codigo and nullable columns for the payment link, barcode and typed line, dates, five
 * dimensions, partner, rates, taxes and the amounts paid, discounted and charged. The prefixed
 * table name lives in a field that Up and Down share, so both address the same table. Up returns
 * at once when the table exists, and Down drops the table only when it is present, so a second run
 * of either changes nothing.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the payment instalment table on a fresh company database, before the first migration
/// that alters it, with the columns of its entity that its mapping does not ignore, but Moeda,
/// TaxaMoedaCorrente and LancamentoRiscoSacadoId, which later migrations add.
/// </summary>
[Migration(20230331153249, "Criação da tabela IV_IB_PagamentoParcela")]
public class _20230331153249_Criacao_da_Tabela_PagamentoParcela : Migration
{
    /// <summary>
    /// Built once per instance by the prefix helper. The key name below appends _Codigo to it, so a
    /// table named T gets the key PK_T_Codigo.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentoParcela");

    public override void Up()
    {
        // An existing table is kept whole, so none of the columns below is added to it here, even
        // when one is missing.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // The key is Codigo rather than Id, and the database generates it. PagamentoCodigo is
        // 64-bit while the other links are 32-bit, and NumeroNota is text in this table. Rates and
        // amounts take 19 digits with 6 after the point, so a percentage of 2.5 is stored as
        // 2.500000.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("PagamentoCodigo").AsInt64().Nullable()
            .WithColumn("ChaveDeAcesso").AsString(254).Nullable()
            .WithColumn("CodigoDeBarras").AsString(254).Nullable()
            .WithColumn("CondicaoPagamento").AsString(254).Nullable()
            .WithColumn("ContaPagarId").AsInt32().Nullable()
            .WithColumn("DataDocumento").AsDateTime().Nullable()
            .WithColumn("DataLancamento").AsDateTime().Nullable()
            .WithColumn("DataVencimento").AsDateTime().Nullable()
            .WithColumn("Dimensao1").AsString(254).Nullable()
            .WithColumn("Dimensao2").AsString(254).Nullable()
            .WithColumn("Dimensao3").AsString(254).Nullable()
            .WithColumn("Dimensao4").AsString(254).Nullable()
            .WithColumn("Dimensao5").AsString(254).Nullable()
            .WithColumn("DocumentoId").AsInt32().Nullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("FormaPagamento").AsString(254).Nullable()
            .WithColumn("ItemDeFormulario").AsInt32().Nullable()
            .WithColumn("LinhaDigitavel").AsString(254).Nullable()
            .WithColumn("NumeroNota").AsString(254).Nullable()
            .WithColumn("ObervacoesDoDiario").AsString(254).Nullable()
            .WithColumn("ParceiroCodigo").AsString(254).Nullable()
            .WithColumn("ParceiroNome").AsString(100).Nullable()
            .WithColumn("ParcelaId").AsInt32().Nullable()
            .WithColumn("PercentualDescontoMoedaEstrangeira").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("PorcentagemDesconto").AsDecimal(19, 6).Nullable()
            .WithColumn("PorcentagemJurosMora").AsDecimal(19, 6).Nullable()
            .WithColumn("PorcentagemMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("Projeto").AsString(254).Nullable()
            .WithColumn("SerieStr").AsString(254).Nullable()
            .WithColumn("TipoDocumento").AsInt32().Nullable()
            .WithColumn("TipoImposto").AsInt32().Nullable()
            .WithColumn("TipoJuros").AsInt32().Nullable()
            .WithColumn("TotalAPagar").AsDecimal(19, 6).Nullable()
            .WithColumn("TotalDoPagamento").AsDecimal(19, 6).Nullable()
            .WithColumn("TotalMoedaEstrangeira").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDescontoMoedaEstrangeira").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDoDesconto").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDoImpostoRetido").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorPago").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotalJurosMora").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        // Down checks first, so that a rollback on a database without the table does not fail.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
