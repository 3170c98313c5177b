/*
 * Adds a nullable boolean ErroProcessoVan column and a nullable LogProcessoVan text column of up
 * to 500 characters to the prefixed OrdemDePagamento table, and deletes both on rollback. Existing
 * rows hold null in both after Up.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220104091901, $"Criação de campos [IntegracaoVanApi, VanApiCodigo, VanApiNaoSalvarArquivoRemessaDiretorio] na Tabela OrdemDePagamento")]
    public class _20220104091901_Criacao_Campo_Na_Tabela_OrdemDePagamento : Migration
    {
        /// <summary>
        /// Held in a field so Up and Down address the same prefixed table.
        /// </summary>
        private readonly string _nomeDaTabela = "OrdemDePagamento".PrefixoDeTabela();

        public override void Up()
        {
            Create.Column("ErroProcessoVan").OnTable(_nomeDaTabela).AsBool(false).Nullable();
            Create.Column("LogProcessoVan").OnTable(_nomeDaTabela).AsString(500).Nullable();
        }

        public override void Down()
        {
            // Deleting the columns drops any error flags and logs already written to them.
            Delete.Column("ErroProcessoVan").FromTable(_nomeDaTabela);
            Delete.Column("LogProcessoVan").FromTable(_nomeDaTabela);
        }
    }
}
