/*
 * Makes the same change as the Remessa migration, this time on the AdministracaoDeCreditoRetorno
 * table. The TipoMovimento column is dropped and a nullable 32-bit integer TipoMovimentoId is
 * added in its place.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160046, "Criação da tabela [AdministracaoDeCreditoRetorno]")]
    public class _20230606160046_Alteracao_De_Campo_Na_Tabela_AdministracaoDeCreditoRetorno : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoDeCreditoRetorno");

        public override void Up()
        {
            // The old values are lost here, and the column added below starts as null on every
            // row, because nothing carries the data over.
            Delete
                .Column("TipoMovimento")
                .FromTable(_nomeDaTabela);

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
