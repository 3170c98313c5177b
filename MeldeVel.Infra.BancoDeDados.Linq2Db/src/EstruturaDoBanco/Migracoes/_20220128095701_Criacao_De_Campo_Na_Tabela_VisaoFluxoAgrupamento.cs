/*
 * Adds a nullable integer column, CorDoFundo, to the VisaoFluxoAgrupamento table and removes it on
 * rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220128095701L, "Criação do Campo [CorDoFundo] na Tabela VisaoFluxoAgrupamento")]
    public class _20220128095701_Criacao_De_Campo_Na_Tabela_VisaoFluxoAgrupamento : Migration
    {
        private readonly string _nomeDaTabelaVisaoFluxoAgrupamento =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("VisaoFluxoAgrupamento");

        public override void Up()
        {
            // The column is nullable with no default, so groupings that already exist hold null in
            // CorDoFundo after the migration.
            Create.Column("CorDoFundo").OnTable(_nomeDaTabelaVisaoFluxoAgrupamento).AsInt32()
                .Nullable();
        }

        public override void Down()
        {
            // Dropping the column also discards any values stored in it.
            Delete.Column("CorDoFundo").FromTable(_nomeDaTabelaVisaoFluxoAgrupamento);
        }
    }
}
