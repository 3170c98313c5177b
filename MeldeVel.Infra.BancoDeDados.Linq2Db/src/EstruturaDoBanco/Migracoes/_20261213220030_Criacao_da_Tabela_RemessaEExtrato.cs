using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the e-Extrato sales remittance table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220030, "Criação da tabela IV_IB_RemessaEExtrato")]
public class _20261213220030_Criacao_da_Tabela_RemessaEExtrato : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RemessaEExtrato");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("ArquivoId").AsInt32().Nullable()
            .WithColumn("NomeDoArquivo").AsString(254).Nullable()
            .WithColumn("Status").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
