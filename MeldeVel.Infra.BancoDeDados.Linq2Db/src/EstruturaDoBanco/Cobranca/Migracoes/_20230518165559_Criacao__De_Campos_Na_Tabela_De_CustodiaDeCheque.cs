/*
 * Adds two nullable non-Unicode string columns, AgenciaContrato and ContaContrato, to the
 * CustodiaDeCheque table, and removes both on rollback.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230518165559, TransactionBehavior.Default, "Criação de campos [] na tabela CustodiaDeCheque")]
    public class _20230518165559_Criacao__De_Campos_Na_Tabela_De_CustodiaDeCheque : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeCheque");

        public override void Up()
        {
            Alter.Table(_nomeDaTabela)
                .AddColumn("AgenciaContrato").AsAnsiString(20).Nullable()
                .AddColumn("ContaContrato").AsAnsiString(50).Nullable();
        }

        public override void Down()
        {
            // Down issues one delete per column, in the order the columns were added.
            Delete.Column("AgenciaContrato")
                .FromTable(_nomeDaTabela);
            Delete.Column("ContaContrato")
                .FromTable(_nomeDaTabela);
        }
    }
}
