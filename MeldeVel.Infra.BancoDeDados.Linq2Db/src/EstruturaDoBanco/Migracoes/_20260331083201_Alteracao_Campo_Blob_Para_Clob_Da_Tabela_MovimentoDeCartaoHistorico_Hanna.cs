/*
 * Replaces the JsonRetorno column of the MovimentoDeCartaoHistorico table with a nullable NCLOB
 * column, and only on HANA. On any other database both steps are skipped.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260331083201, "Correção do tipo da coluna JsonRetorno para CLOB em HANA")]
public class _20260331083201_Alteracao_Campo_Blob_Para_Clob_Da_Tabela_MovimentoDeCartaoHistorico_Hanna : Migration
{
    /// <summary>
    /// Built with PrefixoDaCobranca, not the PrefixoDeTabela helper that the other migrations here
    /// use.
    /// </summary>
    private readonly string _nomeTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("MovimentoDeCartaoHistorico");

    /// <summary>
    /// Drop comes before add because both use the name JsonRetorno. Any data held in the old column
    /// is lost.
    /// </summary>
    public override void Up()
    {
        // Remove a coluna que possui tipo errado criada anteriormente no HANA
        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Delete.Column("JsonRetorno")
            .FromTable(_nomeTabela);

        // Recria com o tipo correto para HANA
        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Alter.Table(_nomeTabela)
            .AddColumn("JsonRetorno")
            .AsCustom("NCLOB")
            .Nullable();
    }

    /// <summary>
    /// Empty, so a rollback leaves the NCLOB column in place.
    /// </summary>
    public override void Down() { }
}
