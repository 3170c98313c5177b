/*
 * Adds a nullable two-character MotivoBaixa column to the prefixed
 * AdministracaoDeCreditoRemessaLinha table and removes it on Down. Each direction checks the
 * schema first and is skipped when it has nothing to do.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

#pragma warning disable CS8618

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261104_120000, "Criação do Campo [MotivoBaixa] na Tabela AdministracaoDeCreditoRemessaLinha")]
public class _20261104120000_Criacao_Campo_MotivoBaixa_Na_Tabela_AdministracaoDeCreditoRemessaLinha : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCreditoRemessaLinha");
    private const string _nomeDaColuna = "MotivoBaixa";

    public override void Up()
    {
        // These two guards make Up a no-op when the table is absent or the column is already
        // there, so a rerun against such a database does not fail.
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        if (Schema.Table(_nomeDaTabela).Column(_nomeDaColuna).Exists()) return;

        Alter
            .Table(_nomeDaTabela)
            .AddColumn(_nomeDaColuna)
            .AsString(2).Nullable();
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists()) return;
        if (!Schema.Table(_nomeDaTabela).Column(_nomeDaColuna).Exists()) return;

        Delete
            .Column(_nomeDaColuna)
            .FromTable(_nomeDaTabela);
    }
}
