/*
 * Adds a nullable integer OrigemNomeFilial column to the prefixed ParametrosGerais table with a
 * default of 0. Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20220615153801, "Criação de Campo [OrigemNomeFilial] na Tabela Parâmetros Gerais")]
    public class _20220615153801_Criacao_De_Campo_Na_Tabela_Parametro_Geral : Migration
    {
        readonly string _nomeDaTabela = "ParametrosGerais".PrefixoDaCobranca();

        public override void Up()
        {
            // This targets the same table as the HabilitarPropriedadeDados migration, which has
            // the lower version and so is applied first.
            Create.Column("OrigemNomeFilial").OnTable(_nomeDaTabela).AsInt32().Nullable().WithDefaultValue(0);
        }

        public override void Down()
        {
            Delete.Column("OrigemNomeFilial").FromTable(_nomeDaTabela);
        }
    }
}
