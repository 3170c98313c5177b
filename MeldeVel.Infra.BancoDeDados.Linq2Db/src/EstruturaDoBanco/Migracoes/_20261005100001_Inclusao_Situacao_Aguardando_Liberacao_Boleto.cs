/*
 * Adds status code 11, "Aguardando Liberação", to the boleto status table. Down deletes it again
 * by code.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20261005100001,
    "Inclusão da Situação [Aguardando Liberação] na Tabela de Situação de Boleto")]
public class _20261005100001_Inclusao_Situacao_Aguardando_Liberacao_Boleto : Migration
{
    private static readonly string TabelaDeBoletoSituacao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoletoSituacao");

    public override void Up()
    {
        // This insert is not guarded. If code 11 already exists, the insert conflicts with that
        // row.
        Insert.IntoTable(TabelaDeBoletoSituacao)
            .Row(new
            {
                Codigo = 11,
                Descricao = "Aguardando Liberação"
            });
    }

    public override void Down()
    {
        // The row is matched by Codigo alone, so any row with code 11 is removed whatever its
        // description.
        Delete.FromTable(TabelaDeBoletoSituacao)
            .Row(new
            {
                Codigo = 11
            });
    }
}
