/*
 * Resizes FormaDePagamento on the prefixed RenegociacaoParcela table to a nullable non-Unicode
 * string of 25 characters. It uses the Alter.Table chain rather than Alter.Column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20220131142356, "Alteração do tamanho do campo [FormaDePagamento] na tabela de [RenegociacaoParcela]")]
    public class _20220131142356_Alteracao_Campo_Na_Tabela_De_RenegociacaoParcela : Migration
    {
        readonly string _nomeDaTabela = "RenegociacaoParcela".PrefixoDaCobranca();

        public override void Up()
        {
            // AsAnsiString maps to a non-Unicode type, such as varchar on SQL Server. The other
            // size changes here use AsString instead.
            Alter.Table(_nomeDaTabela)
                .AlterColumn("FormaDePagamento").AsAnsiString(25).Nullable();
        }

        public override void Down() { }
    }
}
