/*
 * Widens the nullable text column Campo, in the table that PrefixoDaCobranca names from
 * LogCadastro, to 200 characters; FluentMigrator applies Up in ascending order of the Migration
 * attribute's version number.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20220722114501, "Alteração do Campo [Campo] da Tabela LogCastro de 100 para o tamanho 200")]
public class _20220722114501_Alteracao_Tamanho_Do_Campo_Na_Tabela_LogCastro : Migration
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
