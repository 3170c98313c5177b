/*
 * Adds a nullable Int32 column, CodigoDoContasAPagar, to the table named by PagamentoTable on the
 * earlier payment-table migration. Because the column is nullable, existing rows get null.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20160428102542)]
    public class _20160428102542_Alteracao_da_tabela_Pagamento_para_Gravar_CodigoContasAPagar : Migration
    {
        public override void Up()
        {   
            Alter.Table(_201503161402_Criacao_da_Tabela_de_Pagamento.PagamentoTable)
                .AddColumn("CodigoDoContasAPagar").AsInt32().Nullable();
        }

        public override void Down() { }
    }
}
