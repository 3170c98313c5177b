/*
 * Adds a nullable decimal column, ValorMinimoPrevisao, to the prefixed AdministracaoAprovacaoLinha
 * table. Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241203084610, "Criação de campo [ValorMinimoPrevisao] na tabela AdministracaoAprovacaoLinha")]
public class _20241203084610_Criacao_Campo_na_Tabela_AdministracaoAprovacaoLinha : Migration
{
    private readonly string _nomeTabelaAdministracaoAprovacaoLinha = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacaoLinha");

    public override void Up()
    {
        // AsDecimal is called without arguments, so FluentMigrator's default precision and scale
        // apply. Existing rows hold null.
        Create.Column("ValorMinimoPrevisao").OnTable(_nomeTabelaAdministracaoAprovacaoLinha).AsDecimal().Nullable();
    }

    public override void Down()
    {
        Delete.Column("ValorMinimoPrevisao").FromTable(_nomeTabelaAdministracaoAprovacaoLinha);
    }
}
