/*
 * Creates the card consolidator table when it is absent and drops it on Down only when it is
 * present. Up leaves an existing table untouched, whatever its columns, and inserts no rows.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card consolidator table on a fresh company database, before the first migration that
/// alters it, with the columns of its entity, but ContabilizarPorDiferenca, DiretorioParaRetorno,
/// ImportacaoPeloServico, which later migrations add.
/// </summary>
[Migration(20180403094100, "Criação da tabela IV_IB_ConsolidadorDeCartao")]
public class _20180403094100_Criacao_da_Tabela_ConsolidadorDeCartao : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Codigo is a text key of at most 10 characters with no identity, so every row brings its
        // own code, as the consolidator seeding migrations do with "008" and "009"; inserting the
        // same code twice violates the primary key. The remaining int and boolean columns are
        // nullable, so those seed rows can leave the booleans empty.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsString(10).PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").NotNullable()
            .WithColumn("Nome").AsString(100).Nullable()
            .WithColumn("TipoDeConsolidador").AsInt32().Nullable()
            .WithColumn("TemLayoutProprio").AsInt32().Nullable()
            .WithColumn("TipoDeComunicacao").AsInt32().Nullable()
            .WithColumn("TipoDeAutenticacao").AsInt32().Nullable()
            .WithColumn("ConciliarPeloServico").AsBoolean().Nullable()
            .WithColumn("DiasParaConciliacaoAutomatica").AsInt32().Nullable()
            .WithColumn("AgruparParcelaLiquidada").AsBoolean().Nullable()
            .WithColumn("NaoImportarDetalheDeVenda").AsBoolean().Nullable()
            .WithColumn("NaoValidarDataNaConciliacao").AsBoolean().Nullable()
            .WithColumn("EstornarTarifaNoAjusteDebito").AsBoolean().Nullable()
            .WithColumn("UsarContaContabilMotivoAjuste").AsBoolean().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
