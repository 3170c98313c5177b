/*
 * Adds a nullable decimal column, ValorMinimoOrdem, to the prefixed AdministracaoAprovacaoLinha
 * table. Down drops it again.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241205082110, "Criacao campo [ValorMinimoOrdem] na tabela AdministracaoAprovacaoLinha")]
public class _20241205082110_Criacao_campo_na_tabela_AdministracaoAprovacaoLinha : Migration
{
    private readonly string _nomeTabelaAdministracaoAprovacaoLinha = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacaoLinha");

    public override void Up()
    {
        // No precision is given, so FluentMigrator's default decimal precision applies. Existing
        // rows read null.
        Create.Column("ValorMinimoOrdem").OnTable(_nomeTabelaAdministracaoAprovacaoLinha).AsDecimal().Nullable();
    }

    public override void Down()
    {
        Delete.Column("ValorMinimoOrdem").FromTable(_nomeTabelaAdministracaoAprovacaoLinha);
    }
}
