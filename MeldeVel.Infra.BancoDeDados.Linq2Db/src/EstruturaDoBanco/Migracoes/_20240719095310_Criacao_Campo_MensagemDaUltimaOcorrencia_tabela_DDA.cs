/*
 * Adds a nullable MensagemDaUltimaOcorrencia column of at most 50 characters to the DDA table on
 * Up and drops it on Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240719095310, "Criação do campo de [MensagemDaUltimaOcorrencia] na tabela de DDA")]
public class _20240719095310_Criacao_Campo_MensagemDaUltimaOcorrencia_tabela_DDA : Migration
{
    /// <summary>
    /// Static, so the name is computed once for the class rather than per migration instance.
    /// </summary>
    private static readonly string _nomeTabelaDDA = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DDA");

    public override void Up()
    {
        // A later migration on this same column widens it to 500 characters.
        Create.Column("MensagemDaUltimaOcorrencia").OnTable(_nomeTabelaDDA)
            .AsString(50)
            .Nullable();
    }

    public override void Down()
    {
        Delete.Column("MensagemDaUltimaOcorrencia").FromTable(_nomeTabelaDDA);
    }
}
