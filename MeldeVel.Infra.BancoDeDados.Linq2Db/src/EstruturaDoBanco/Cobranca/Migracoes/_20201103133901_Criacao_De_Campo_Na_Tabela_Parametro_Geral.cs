/*
 * Adds NrTentativaProcessamentoRetorno to the cobrança ParametrosGerais table, and deletes it on
 * rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20201103133901, "Criação de Campo [NrTentativaProcessamentoRetorno] na Tabela Parâmetros Gerais")]
    public class _20201103133901_Criacao_De_Campo_Na_Tabela_Parametro_Geral : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ParametrosGerais");

        public override void Up()
        {
            // Inserts that omit the column get 1, but the column still accepts null, so readers
            // must handle a missing value.
            Create.Column("NrTentativaProcessamentoRetorno").OnTable(_nomeDaTabela).AsInt32().WithDefaultValue(1).Nullable();
        }

        public override void Down()
        {
            Delete.Column("NrTentativaProcessamentoRetorno").FromTable(_nomeDaTabela);
        }
    }
}
