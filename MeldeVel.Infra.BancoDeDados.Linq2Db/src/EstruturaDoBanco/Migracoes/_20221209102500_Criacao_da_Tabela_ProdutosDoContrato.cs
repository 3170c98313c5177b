/*
 * Creates the contract product table with a database-generated Id and nullable columns when it is
 * missing, and drops it on rollback. Each account column pairs with a description column of up to
 * 100 characters. The existence checks let each direction run on a database in either state.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card contract product table on a fresh company database, before the first migration
/// that alters it, with the columns of its entity.
/// </summary>
[Migration(20221209102500, "Criação da tabela IV_IB_ProdutosDoContrato")]
public class _20221209102500_Criacao_da_Tabela_ProdutosDoContrato : Migration
{
    /// <summary>
    /// Also forms the key constraint name, PK_ plus this name plus _Id.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ProdutosDoContrato");

    public override void Up()
    {
        // An existing table keeps its columns, because Up returns here before creating anything.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Account codes are stored as text, not numbers, so leading zeros or separators survive.
        // PrazoDePagamentoEmDias is a whole number of days. The three rate columns are decimal(19,
        // 6), so 2.5 is kept as 2.500000 and at most six decimal places survive.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("CodigoDoContrato").AsInt32().Nullable()
            .WithColumn("Codigo").AsString(100).Nullable()
            .WithColumn("Descricao").AsString(100).Nullable()
            .WithColumn("CartaoCreditoId").AsInt32().Nullable()
            .WithColumn("MetodoDePagamentoCartaoId").AsInt32().Nullable()
            .WithColumn("ContaDoBanco").AsString(100).Nullable()
            .WithColumn("ContaCorrenteDescricao").AsString(100).Nullable()
            .WithColumn("ContaDeProvisao").AsString(100).Nullable()
            .WithColumn("ContaDeProvisaoDescricao").AsString(100).Nullable()
            .WithColumn("ContaDeComissao").AsString(100).Nullable()
            .WithColumn("ContaDeComissaoDescricao").AsString(100).Nullable()
            .WithColumn("ContaDeAntecipacao").AsString(100).Nullable()
            .WithColumn("ContaDeAntecipacaoDescricao").AsString(100).Nullable()
            .WithColumn("ContaDeCancelamento").AsString(100).Nullable()
            .WithColumn("ContaDeCancelamentoDescricao").AsString(100).Nullable()
            .WithColumn("ContaDeCompensacao").AsString(100).Nullable()
            .WithColumn("ContaDeCompensacaoDescricao").AsString(100).Nullable()
            .WithColumn("PrazoDePagamentoEmDias").AsInt32().Nullable()
            .WithColumn("TaxaDeAdministracao").AsDecimal(19, 6).Nullable()
            .WithColumn("TaxaDeAdministracaoDoParcelado").AsDecimal(19, 6).Nullable()
            .WithColumn("TaxaDeAntecipacao").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        // Drops the table whenever it exists, with its rows.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
