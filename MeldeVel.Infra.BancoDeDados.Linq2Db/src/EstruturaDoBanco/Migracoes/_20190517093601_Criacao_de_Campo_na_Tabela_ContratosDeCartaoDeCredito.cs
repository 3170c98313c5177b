/*
 * Adds the nullable integer column MatrizId to the prefixed ContratosDeCartaoDeCredito table, and
 * Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190517093601, "Criação dos Campos [WsChaveAutorizacaoRawData,WsChaveAutorizacaoEncryptedData,WsCodigoDoLayout] na Tabela ContratosDeCartaoDeCredito")]
    public class _20190517093601_Criacao_de_Campo_na_Tabela_ContratosDeCartaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = "ContratosDeCartaoDeCredito".PrefixoDeTabela();

        public override void Up()
        {
            // No default value is set, so rows that already exist hold null in MatrizId.
            Create.Column("MatrizId").OnTable(_nomeDaTabela).AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Column("MatrizId").FromTable(_nomeDaTabela);
        }
    }
}
