/*
 * Adds a nullable BaixarBoletoSap boolean column to the cobrança ProcessoDeMigracao table, and
 * deletes it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20210127162001, "Criação do campo [BaixarBoletoSap] na tabela [ProcessoDeMigracao]")]
    public class _20210127162001_Criacao_Campo_na_Tabela_ProcessoDeMigracao : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ProcessoDeMigracao");

        public override void Up()
        {
            // AsBool receives a fixed false here rather than the HANA check, and no default is
            // set, so new rows get null unless a value is given.
            Create.Column("BaixarBoletoSap").OnTable(_nomeDaTabela).AsBool(false).Nullable();
        }

        public override void Down()
        {
            Delete.Column("BaixarBoletoSap").FromTable(_nomeDaTabela);
        }
    }
}
