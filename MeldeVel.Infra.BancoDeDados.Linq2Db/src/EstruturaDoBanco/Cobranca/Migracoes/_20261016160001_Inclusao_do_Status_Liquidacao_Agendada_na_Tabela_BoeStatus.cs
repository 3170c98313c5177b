/*
 * Seeds status 16, described as Liquidação Agendada, into the BoeStatus table. The table name is
 * built with PrefixoDeTabela rather than the billing prefix helper. Down removes that row.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261016160001L, "Inclusão do status [Liquidação Agendada] na tabela [BoeStatus]")]
public class _20261016160001_Inclusao_do_Status_Liquidacao_Agendada_Na_Tabela_BoeStatus : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoeStatus");

    private const int IdLiquidacaoAgendada = 16;
    private const string DescricaoLiquidacaoAgendada = "Liquidação Agendada";

    public override void Up()
    {
        // Any existing row with this Id is deleted before the insert, so running the migration
        // again still ends with exactly one row for status 16.
        Delete.FromTable(_nomeDaTabela)
            .Row(new { Id = IdLiquidacaoAgendada });

        Insert.IntoTable(_nomeDaTabela)
            .Row(new { Id = IdLiquidacaoAgendada, Description = DescricaoLiquidacaoAgendada });
    }

    public override void Down()
    {
        Delete.FromTable(_nomeDaTabela)
            .Row(new { Id = IdLiquidacaoAgendada });
    }
}
