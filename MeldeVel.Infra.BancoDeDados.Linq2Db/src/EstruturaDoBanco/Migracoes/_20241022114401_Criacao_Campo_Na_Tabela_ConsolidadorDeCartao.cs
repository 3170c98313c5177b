/*
 * Adds the boolean column ContabilizarPorDiferenca to the prefixed ConsolidadorDeCartao table,
 * with a false default whose literal depends on the database. Down drops the column.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241022114401, "Criação do Campo [ContabilizarPorDiferenca] na tabela ConsolidadorDeCartao")]
public class _20241022114401_Criacao_Campo_Na_Tabela_ConsolidadorDeCartao : Migration
{
    private readonly string    _nomeDaTabelaConsilidadorDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao");

    public override void Up()
    {
		// Resolves the connection-type service for this migration so Up can tell whether it is
		// running on HANA.
		var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

		// On HANA the default is the raw SQL literal false. On other databases it is the integer
		// 0.
		var valorPadraoFalse = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

		Create.Column("ContabilizarPorDiferenca").OnTable(_nomeDaTabelaConsilidadorDeCartao).AsBoolean().WithDefaultValue(valorPadraoFalse);

	}

    public override void Down()
    {
        Delete.Column("ContabilizarPorDiferenca").FromTable(_nomeDaTabelaConsilidadorDeCartao);
    }
}
