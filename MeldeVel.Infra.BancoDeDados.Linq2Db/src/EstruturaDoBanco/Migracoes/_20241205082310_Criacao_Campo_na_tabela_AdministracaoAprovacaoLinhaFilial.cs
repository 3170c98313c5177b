/*
 * Adds a nullable decimal column, ValorMinimoOrdem, to the prefixed
 * AdministracaoAprovacaoLinhaFilial table. Down removes it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241205082310, "Criacao Campo [ValorMinimoOrdem] na tabela AdministracaoAprovacaoLinhaFilial")]
public class _20241205082310_Criacao_Campo_na_tabela_AdministracaoAprovacaoLinhaFilial : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacaoLinhaFilial");

    public override void Up()
    {
        // With no default given, every existing branch row gets null, and the decimal uses
        // FluentMigrator's default precision.
        Create.Column("ValorMinimoOrdem").OnTable(_nomeDaTabela).AsDecimal().Nullable();
    }

    public override void Down()
    {
        Delete.Column("ValorMinimoOrdem").FromTable(_nomeDaTabela);
    }
}
