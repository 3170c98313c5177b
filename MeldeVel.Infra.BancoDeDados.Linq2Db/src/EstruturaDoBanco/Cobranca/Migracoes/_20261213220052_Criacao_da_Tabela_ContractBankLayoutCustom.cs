using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the custom HTML slip layouts' table on a fresh database, with the columns of its entity
/// (ContratoBancarioLayoutCustomizado; no migration creates it): the front and back pages are BLOB on
/// HANA and varbinary(MAX) on SQL Server.
/// </summary>
[Migration(20261213220052, "Criação da tabela IV_IB_ContractBankLayoutCustom")]
public class _20261213220052_Criacao_da_Tabela_ContractBankLayoutCustom : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankLayoutCustom");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").NotNullable()
            .WithColumn("LayoutName").AsString(200).Nullable();

        IfDatabase(HanaForMigration).Alter.Table(_nomeDaTabela)
            .AddColumn("HtmlFrente").AsCustom("BLOB").Nullable()
            .AddColumn("HtmlVerso").AsCustom("BLOB").Nullable();

        IfDatabase(SqlServerForMigration).Alter.Table(_nomeDaTabela)
            .AddColumn("HtmlFrente").AsCustom("varbinary(MAX)").Nullable()
            .AddColumn("HtmlVerso").AsCustom("varbinary(MAX)").Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
