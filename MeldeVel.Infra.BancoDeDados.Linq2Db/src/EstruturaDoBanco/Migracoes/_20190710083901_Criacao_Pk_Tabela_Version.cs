/*
 * Adds a primary key named "PK_" + table name on the Version column of the table given by
 * PrefixoDeTabela("Version"); Down drops that key by the same name.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190710083901, "Criação da PK na tabela [Version]")]
    public class _20190710083901_Criacao_Pk_Tabela_Version : Migration
    {
        public override void Up()
        {           
            // Fails if Version holds NULLs or repeated values.
            Create.PrimaryKey("PK_" + _nomeDaTabela).OnTable(_nomeDaTabela).Column("Version");
        }

        public override void Down()
        {
            Delete.PrimaryKey("PK_" + _nomeDaTabela).FromTable(_nomeDaTabela);
        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Version");
    }
}
