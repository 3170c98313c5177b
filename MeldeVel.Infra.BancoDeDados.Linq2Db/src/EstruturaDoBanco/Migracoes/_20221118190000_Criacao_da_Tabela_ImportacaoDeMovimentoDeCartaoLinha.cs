/*
 * Creates the import line table with a database-generated Id and nullable columns when it is
 * missing, and drops it on rollback. ImportacaoId is a plain nullable integer, with no foreign key
 * or index, to group the lines of one import. Most columns repeat the card movement table's names,
 * types and sizes, so a value that fits one of those columns in one table fits it in the other.
 * This table has no Identificado, Reconhecido, ConsolidadorCodigo, DataDoExtrato or
 * ComprovanteDeCartao columns.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card movement import line table on a fresh company database, before the first
/// migration that alters it, with the columns of its entity, but TransacaoId, which later
/// migrations add.
/// </summary>
[Migration(20221118190000, "Criação da tabela IV_IB_ImportacaoDeMovimentoDeCartaoLinha")]
public class _20221118190000_Criacao_da_Tabela_ImportacaoDeMovimentoDeCartaoLinha : Migration
{
    /// <summary>
    /// Up, Down and the key constraint PK_ plus this name plus _Id all use this value.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ImportacaoDeMovimentoDeCartaoLinha");

    public override void Up()
    {
        // An existing table is left untouched, so this list only shapes tables that Up creates
        // itself.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Every column but Id accepts null, so a line can be stored with any field still unset.
        // NumeroDoCartao, NumeroDaAutorizacao and the other text columns hold up to 100 characters
        // each. DataDaCarta is text, not a date. The money columns are decimal(19, 6): 250.5 is
        // stored as 250.500000, and more than 13 integer digits overflow.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ImportacaoId").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("Origem").AsInt32().Nullable()
            .WithColumn("TipoDeMovimento").AsInt32().Nullable()
            .WithColumn("Operadora").AsString(100).Nullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("ContratoCodigo").AsInt32().Nullable()
            .WithColumn("NumeroDoPvFilial").AsString(100).Nullable()
            .WithColumn("NumeroDoPvAjustado").AsString(100).Nullable()
            .WithColumn("NumeroDoResumo").AsString(100).Nullable()
            .WithColumn("NumeroResumoAjustado").AsString(100).Nullable()
            .WithColumn("DataDoResumo").AsDateTime().Nullable()
            .WithColumn("DataDoProcessamento").AsDateTime().Nullable()
            .WithColumn("DataDaTransacao").AsDateTime().Nullable()
            .WithColumn("NumeroDoComprovante").AsString(100).Nullable()
            .WithColumn("NumeroDaAutorizacao").AsString(100).Nullable()
            .WithColumn("NumeroDoCartao").AsString(100).Nullable()
            .WithColumn("NumeroDeParcelas").AsInt32().Nullable()
            .WithColumn("NumeroDaParcela").AsString(100).Nullable()
            .WithColumn("DataDeVencimento").AsDateTime().Nullable()
            .WithColumn("DataDebitoCredito").AsDateTime().Nullable()
            .WithColumn("ValorDaParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("StatusDoCredito").AsString(100).Nullable()
            .WithColumn("Banco").AsString(100).Nullable()
            .WithColumn("Agencia").AsString(100).Nullable()
            .WithColumn("ContaCorrente").AsString(100).Nullable()
            .WithColumn("NumeroOrdemDebitoCredito").AsString(100).Nullable()
            .WithColumn("MotivoAjuste").AsString(100).Nullable()
            .WithColumn("Natureza").AsString(100).Nullable()
            .WithColumn("TipoDeAjuste").AsString(100).Nullable()
            .WithColumn("TipoDeCaptura").AsString(100).Nullable()
            .WithColumn("Bandeira").AsString(100).Nullable()
            .WithColumn("Produto").AsString(100).Nullable()
            .WithColumn("NumeroDoProcesso").AsString(100).Nullable()
            .WithColumn("NumeroDaCarta").AsString(100).Nullable()
            .WithColumn("DataDaCarta").AsString(100).Nullable()
            .WithColumn("TipoDeTransacao").AsString(100).Nullable()
            .WithColumn("NumeroTid").AsString(100).Nullable()
            .WithColumn("NumeroDoPedido").AsString(100).Nullable()
            .WithColumn("ValorDaVenda").AsDecimal(19, 6).Nullable()
            .WithColumn("TaxaDeAdministracao").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualTaxaAdministracao").AsDecimal(19, 6).Nullable()
            .WithColumn("TaxaDeAntecipacao").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorLiquidoVenda").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDoAjuste").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorCancelado").AsDecimal(19, 6).Nullable()
            .WithColumn("AgrupadorNaBaixa").AsInt32().Nullable()
            .WithColumn("NumeroSerieTerminal").AsString(100).Nullable()
            .WithColumn("Projeto").AsString(100).Nullable()
            .WithColumn("Obervacao").AsString(100).Nullable();
    }

    public override void Down()
    {
        // Drops the table with its rows whenever it exists, whether or not Up created it.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
