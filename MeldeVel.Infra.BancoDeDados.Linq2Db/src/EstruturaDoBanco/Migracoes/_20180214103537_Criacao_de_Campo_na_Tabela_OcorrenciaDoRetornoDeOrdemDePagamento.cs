/*
 * Adds the nullable integer column CodigoDaFilial to the prefixed
 * OcorrenciaDoRetornoDeOrdemDePagamento table, and removes it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{

    [Migration(20180214103537L, "Criacao_de_Campo_na_Tabela_OcorrenciaDoRetornoDeOrdemDePagamento")]
    public class _20180214103537_Criacao_de_Campo_na_Tabela_OcorrenciaDoRetornoDeOrdemDePagamento : Migration
    {
        readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento");
        public override void Up()
        {
            // The column is nullable, so rows that already exist get null and need no default.
            Create.Column("CodigoDaFilial").OnTable(_nomeDaTabela).AsInt32().Nullable();
        }

        public override void Down()
        {
            // Dropping the column discards any values stored in it.
            Delete.Column("CodigoDaFilial").FromTable(_nomeDaTabela);
        }
    }
}
