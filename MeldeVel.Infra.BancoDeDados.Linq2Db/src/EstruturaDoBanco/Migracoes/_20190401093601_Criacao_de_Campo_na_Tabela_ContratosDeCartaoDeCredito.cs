/*
 * Adds three nullable string columns to the prefixed ContratosDeCartaoDeCredito table for
 * web-service authorization data and a layout code. Down drops the same three columns in the same
 * order.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190401093601, "Criação dos Campos [WsChaveAutorizacaoRawData,WsChaveAutorizacaoEncryptedData,WsCodigoDoLayout] na Tabela ContratosDeCartaoDeCredito")]
    public class _20190401093601_Criacao_de_Campo_na_Tabela_ContratosDeCartaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = "ContratosDeCartaoDeCredito".PrefixoDeTabela();

        public override void Up()
        {
            // The raw and encrypted authorization keys each allow up to 300 characters, and the
            // layout code allows 50. Longer values will not fit these columns.
            Create.Column("WsChaveAutorizacaoRawData").OnTable(_nomeDaTabela).AsString(300).Nullable(); 
            Create.Column("WsChaveAutorizacaoEncryptedData").OnTable(_nomeDaTabela).AsString(300).Nullable();
            Create.Column("WsCodigoDoLayout").OnTable(_nomeDaTabela).AsString(50).Nullable(); 
        }

        public override void Down()
        {
            Delete.Column("WsChaveAutorizacaoRawData").FromTable(_nomeDaTabela);
            Delete.Column("WsChaveAutorizacaoEncryptedData").FromTable(_nomeDaTabela);
            Delete.Column("WsCodigoDoLayout").FromTable(_nomeDaTabela);
        }
    }
}
