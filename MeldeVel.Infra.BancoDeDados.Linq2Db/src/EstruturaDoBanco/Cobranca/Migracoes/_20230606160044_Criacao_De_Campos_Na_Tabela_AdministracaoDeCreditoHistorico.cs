/*
 * Adds a nullable 32-bit integer column TipoMovimentoId to the AdministracaoDeCreditoHistorico
 * table, whose name comes from PrefixoDeTabela, when the runner applies this version, and does
 * nothing on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160044, "Criação da tabela [AdministracaoDeCreditoHistorico]")]
    public class _20230606160044_Criacao_De_Campos_Na_Tabela_AdministracaoDeCreditoHistorico : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoDeCreditoHistorico");

        public override void Up()
        {
            // Nullable is needed because rows already in the table get no value for the new
            // column, as no default is set.
            Alter
                .Table(_nomeDaTabela)
                .AddColumn("TipoMovimentoId").AsInt32().Nullable()
                ;
        }

        public override void Down()
        {
            /// Não implementado. Migration "somente para frente"
        }
    }
}
