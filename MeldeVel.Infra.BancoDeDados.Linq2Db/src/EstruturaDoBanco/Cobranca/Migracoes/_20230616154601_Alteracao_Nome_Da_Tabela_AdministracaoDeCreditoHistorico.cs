/*
 * Renames the AdministracaoDeCreditoHistorico table to ArquivosAdministracaoDeCreditoHistorico,
 * with both names built by PrefixoDaCobranca, and renames it back on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230616154601, "Renomeando Tabela de AdministracaoDeCreditoHistorico para ArquivosAdministracaoDeCreditoHistorico")]
    public class _20230616154601_Alteracao_Nome_Da_Tabela_AdministracaoDeCreditoHistorico : Migration
    {
        private readonly string _antigoNomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCreditoHistorico");
        private readonly string _novoNomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ArquivosAdministracaoDeCreditoHistorico");

        public override void Up()
        {
            // Runs after version 20230616151401 renames the AdministracaoDeCredito table, since
            // the runner applies versions in ascending order.
            Rename.Table(_antigoNomeDaTabela).To(_novoNomeDaTabela);
        }

        public override void Down()
        {
            Rename.Table(_novoNomeDaTabela).To(_antigoNomeDaTabela);
        }
    }
}
