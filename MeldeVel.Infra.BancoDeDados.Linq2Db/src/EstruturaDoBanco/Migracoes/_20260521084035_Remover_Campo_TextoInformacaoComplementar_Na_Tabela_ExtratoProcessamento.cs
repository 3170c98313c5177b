/*
 * Drops the TextoInformacaoComplementar column from the ExtratoProcessamento table, but only when
 * that column exists. The rollback is a no-op.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20260521084035, "Remover campo TextoInformacaoComplementar na tabela ExtratoProcessamento")]
    public class _20260521084035_Remover_Campo_TextoInformacaoComplementar_na_tabela_ExtratoProcessamento : Migration
    {
        /// <summary>
        /// This is the header table. The column added to ExtratoProcessamentoLinha by the earlier
        /// migration is not touched.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ExtratoProcessamentoMs.NomeDaTabela);

        public override void Up()
        {
            // The existence check runs against the live schema. On databases where the column was
            // never created, Up adds no expression and succeeds instead of failing on a missing
            // column.
            if (Schema.Table(_nomeDaTabela).Column("TextoInformacaoComplementar").Exists())
            Delete.Column("TextoInformacaoComplementar")
                .FromTable(_nomeDaTabela);
        }

        /// <summary>
        /// Nothing is recreated on rollback, so the dropped column and its data stay gone.
        /// </summary>
        public override void Down() { }
    }
}
