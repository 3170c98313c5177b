/*
 * Redefines LogDoProcessamento in the payment order return occurrence table as a nullable text
 * column of up to 2000 characters.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240104103500, "Alteração do campo [LogDoProcessamento] na Tabela [OcorrenciaDoRetornoDeOrdemDePagamento] ")]
public class _20240104103500_Alteracao_Campo_Log_Processamento_Tabela__Ocorrencia_Retorno_Pagamento : Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento");

    public override void Up()
    {
        // Existing log texts must fit in 2000 characters for the change to succeed.
        Alter.Table(_nomeDaTabela)
            .AlterColumn("LogDoProcessamento").AsString(2000).Nullable();
    }

    /// <summary>
    /// Empty, so a rollback leaves the new column definition in place.
    /// </summary>
    public override void Down()
    {
    }
}
