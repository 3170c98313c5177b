/*
 * Replaces the TipoMovimento column of the AdministracaoDeCreditoRemessa table with a nullable
 * integer TipoMovimentoId. Up drops the old column and then adds the new one, and Down leaves the
 * schema as it is.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160045, "Criação da tabela [AdministracaoDeCreditoRemessa]")]
    public class _20230606160045_Alteracao_De_Campo_Na_Tabela_AdministracaoDeCreditoRemessa : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoDeCreditoRemessa");

        public override void Up()
        {
            // Dropping the column also drops its values, and nothing copies them into
            // TipoMovimentoId, so every existing row ends up with null in the new column.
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
