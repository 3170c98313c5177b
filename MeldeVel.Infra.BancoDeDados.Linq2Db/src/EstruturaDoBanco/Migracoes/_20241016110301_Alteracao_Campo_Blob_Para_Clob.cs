/*
 * Runs only on HANA: drops JsonRetorno from the prefixed ExtratoProcessamentoHistorico table and
 * adds it back as a nullable NCLOB column. On other databases Up does nothing, and Down has no
 * steps.
 */
using FluentMigrator;
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241016110301, "Correção do tipo da coluna JsonRetorno para CLOB em HANA")]
public class _20241016110301_Alteracao_Campo_Blob_Para_Clob : Migration
{
    private readonly string _nomeTabela = "ExtratoProcessamentoHistorico".PrefixoDaCobranca();
    public override void Up()
    {
        // The drop must come before the add because both steps use the name JsonRetorno. The new
        // column starts empty.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Delete.Column("JsonRetorno").FromTable(_nomeTabela);

        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Alter.Table(_nomeTabela).AddColumn("JsonRetorno").AsCustom("NCLOB").Nullable();
    }

    public override void Down()
    {
    }
}
