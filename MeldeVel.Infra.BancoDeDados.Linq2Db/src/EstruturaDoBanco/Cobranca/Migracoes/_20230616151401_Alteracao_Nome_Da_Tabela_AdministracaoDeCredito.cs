/*
 * Renames the AdministracaoDeCredito table to ArquivosAdministracaoDeCredito, with both names
 * built by PrefixoDaCobranca. Down performs the reverse rename, so this migration can be rolled
 * back.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230616151401, "Renomeando Tabela de AdministracaoDeCredito para ArquivosAdministracaoDeCredito")]
    public class _20230616151401_Alteracao_Nome_Da_Tabela_AdministracaoDeCredito : Migration
    {
        private readonly string _antigoNomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCredito");
        private readonly string _novoNomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ArquivosAdministracaoDeCredito");

        public override void Up()
        {
            Rename.Table(_antigoNomeDaTabela).To(_novoNomeDaTabela);
        }

        public override void Down()
        {
            // Swapping the names back restores the old table name and keeps its rows and columns.
            // A rollback therefore undoes Up exactly.
            Rename.Table(_novoNomeDaTabela).To(_antigoNomeDaTabela);
        }
    }
}
