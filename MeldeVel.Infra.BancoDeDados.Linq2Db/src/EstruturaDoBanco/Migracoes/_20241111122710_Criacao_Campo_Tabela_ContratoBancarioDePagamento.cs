/*
 * Adds two nullable columns to the prefixed ContratoDePagamento table:
 * ProcessamentoRemessaAutomatico, a boolean with a false default, and
 * DiasVencimentoPrevisoesPagamento, an Int32. The default's form depends on the database type.
 * Down drops both columns.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241111122710, "Criação do campo [ProcessamentoRemessaAutomatico, DiasVencimentoPrevisoesPagamento] na Tabela de Contrato bancario de Pagamento")]
public class _20241111122710_Criacao_Campo_Tabela_ContratoBancarioDePagamento : Migration
{
	private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

	public override void Up()
	{
		var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

		// The default is raw SQL false on HANA and 0 elsewhere. The same HANA flag is also passed
		// to AsBool.
		var valorPadraoFalse = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;
		Alter.Table(_nomeDaTabela).AddColumn("ProcessamentoRemessaAutomatico").AsBool(tiposDeConexaoComBancoDeDados.EhHana).Nullable().WithDefaultValue(valorPadraoFalse);

		// This column has no default, so existing rows hold null.
		Alter.Table(_nomeDaTabela).AddColumn("DiasVencimentoPrevisoesPagamento").AsInt32().Nullable();
	}

	public override void Down()
	{
		Delete.Column("ProcessamentoRemessaAutomatico").FromTable(_nomeDaTabela);
		Delete.Column("DiasVencimentoPrevisoesPagamento").FromTable(_nomeDaTabela);
	}
}
