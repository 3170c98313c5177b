/*
 * Adds the nullable boolean column HabilitaCentroDeCustosParaAjustes to the prefixed
 * ContratosDeCartaoDeCredito table, with a false default that depends on the database type. Down
 * drops the column.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241119104700, "Criação do Campo [HabilitaCentroDeCustosParaAjustes] na Tabela ContratosDeCartaoDeCredito")]
public class _20241119104700_Criacao_de_Campo_HabilitaCentroDeCusto_na_Tabela_ContratosDeCartaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratosDeCartaoDeCredito");

	public override void Up()
    {
		var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

		// HANA takes a raw SQL false as the default, while other databases take 0.
		var valorPadraoFalse = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

		// AsBool receives the HANA flag so the column type and the default literal match the same
		// database.
		Create.Column("HabilitaCentroDeCustosParaAjustes").OnTable(_nomeDaTabela).AsBool(tiposDeConexaoComBancoDeDados.EhHana).WithDefaultValue(valorPadraoFalse).Nullable();
	}

    public override void Down()
    {
        Delete.Column("HabilitaCentroDeCustosParaAjustes").FromTable(_nomeDaTabela);
    }
}
