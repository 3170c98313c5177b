/*
 * Adds a nullable Int16 Status column to the payment table named by the earlier migration's
 * PagamentoTable. Existing rows get null in the new column.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20160502145003)]
    public class _20160502145003_Incluir_Campo_Status_na_Tabela_Pagamento : Migration
    {
        public override void Up()
        {
            Alter.Table(_201503161402_Criacao_da_Tabela_de_Pagamento.PagamentoTable)
                .AddColumn("Status").AsInt16().Nullable();
        }

        public override void Down() { }
    }
}
