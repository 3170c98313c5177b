/*
 * Alters the same Campo column of the LogCadastro-derived table as the 20220722114501 migration,
 * again to a nullable 200-character string, under its own version number, so it is applied as a
 * separate step.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20220725144801, "Alteração do Campo [Campo] da Tabela LogCastro de 100 para o tamanho 200")]
public class _20220725144801_Alteracao_Tamanho_Do_Campo_Na_Tabela_LogCastro : Migration
{
    readonly string _nomeDaTabela = "LogCadastro".PrefixoDaCobranca();

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AlterColumn("Campo")
            .AsString(200).Nullable();
    }

    public override void Down()
    {
    }
}
