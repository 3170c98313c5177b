using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card contract product instalment-rate table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220027, "Criação da tabela IV_IB_TaxaParcelamento")]
public class _20261213220027_Criacao_da_Tabela_TaxaParcelamento : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TaxaParcelamento");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("ProdutoId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
