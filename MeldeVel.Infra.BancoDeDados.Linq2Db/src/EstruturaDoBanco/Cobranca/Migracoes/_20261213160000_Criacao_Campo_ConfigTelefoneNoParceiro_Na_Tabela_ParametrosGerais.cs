/*
 * Adds the integer column ConfigTelefoneNoParceiro, which is nullable and defaults to 0, to the
 * billing ParametrosGerais table, and removes it on rollback.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261213160000, "Criação de campo [ConfigTelefoneNoParceiro] na tabela Parâmetros Gerais")]
public class _20261213160000_Criacao_Campo_ConfigTelefoneNoParceiro_Na_Tabela_ParametrosGerais : Migration
{
    public override void Up()
    {
        // The existence check lets Up run again on a database that already has the column.
        if (!Schema.Table(_nomeDaTabela).Column("ConfigTelefoneNoParceiro").Exists())
            Create.Column("ConfigTelefoneNoParceiro").OnTable(_nomeDaTabela).AsInt32().Nullable().WithDefaultValue(0);
    }

    public override void Down()
    {
        // Down has no existence check, unlike Up.
        Delete.Column("ConfigTelefoneNoParceiro").FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// Field initializers run when the object is constructed, before Up or Down is called, so
    /// declaring this field last is harmless.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("ParametrosGerais");
}
