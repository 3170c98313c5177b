/*
 * Resizes CodigoFormaDePgto on the prefixed RenegociacaoProposta table to a nullable non-Unicode
 * string of 25 characters.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20220131142933, "Alteração do tamanho do campo [CodigoFormaDePgto] na tabela de [RenegociacaoProposta]")]
    public class _20220131142933_Alteracao_Campo_Na_Tabela_De_RenegociacaoProposta : Migration
    {
        readonly string _nomeDaTabela = "RenegociacaoProposta".PrefixoDaCobranca();

        public override void Up()
        {
            // Uses the same ANSI type and length 25 as FormaDePagamento in RenegociacaoParcela,
            // whose migration has the next lower version and runs just before this one.
            Alter.Table(_nomeDaTabela)
                .AlterColumn("CodigoFormaDePgto").AsAnsiString(25).Nullable();
        }

        public override void Down() { }
    }
}
