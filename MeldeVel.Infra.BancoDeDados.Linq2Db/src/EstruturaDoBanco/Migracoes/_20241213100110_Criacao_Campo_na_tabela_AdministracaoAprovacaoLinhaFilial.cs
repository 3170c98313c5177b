/*
 * Adds a nullable decimal column, ValorMinimoPrevisao, to the prefixed
 * AdministracaoAprovacaoLinhaFilial table. Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241213100110, "Criação do campo [ValorMinimoAprovacao] na tabela AdministracaoAprovacaoLinhaFilial")]
public class _20241213100110_Criacao_Campo_na_tabela_AdministracaoAprovacaoLinhaFilial : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdministracaoAprovacaoLinhaFilial");

    public override void Up()
    {
        // The column name here is ValorMinimoPrevisao, and Down must drop that same name. Existing
        // rows hold null.
        Create.Column("ValorMinimoPrevisao").OnTable(_nomeDaTabela).AsDecimal().Nullable();
    }

    public override void Down()
    {
        Delete.Column("ValorMinimoPrevisao").FromTable(_nomeDaTabela);
    }
}
