using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the registration-log table on a fresh database, with the columns of its entity (it has
/// no key; Campo is widened by a later migration).
/// </summary>
[Migration(20260115160007, "Criação da tabela IV_IB_LogCadastro")]
public class _20260115160007_Criacao_da_Tabela_LogCadastro : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("LogCadastro");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Ambiente").AsString(50).Nullable()
            .WithColumn("Classe").AsString(100).Nullable()
            .WithColumn("Objeto").AsString(100).Nullable()
            .WithColumn("Campo").AsString(100).Nullable()
            .WithColumn("ValorAntigo").AsString(4000).Nullable()
            .WithColumn("ValorNovo").AsString(4000).Nullable()
            .WithColumn("Versao").AsString(20).Nullable()
            .WithColumn("Usuario").AsString(50).Nullable()
            .WithColumn("DataHora").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
