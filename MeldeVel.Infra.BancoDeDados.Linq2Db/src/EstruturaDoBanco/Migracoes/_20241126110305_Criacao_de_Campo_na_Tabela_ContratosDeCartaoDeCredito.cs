/*
 * Adds five nullable 100-character text columns, CentroDeCustosAjustes through
 * CentroDeCustosAjustes5, to the prefixed ContratosDeCartaoDeCredito table. Down drops the same
 * five.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241126110305, "Criação dos Campos [CentroDeCustos, CentroDeCustos2, CentroDeCustos3, CentroDeCustos4, CentroDeCustos5, HabilitarCentrosDeCustos] na Tabela ContratosDeCartaoDeCredito")]
public class _20241126110305_Criacao_de_Campo_na_Tabela_ContratosDeCartaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratosDeCartaoDeCredito");

    public override void Up()
    {
		var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

		var valorPadraoFalse = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

		// All five columns share one definition: strings of 100 characters, nullable and without a
		// default. Existing contract rows therefore hold null in every slot until something writes
		// them. A sixth slot would need a matching line here and in Down.
		Create.Column("CentroDeCustosAjustes").OnTable(_nomeDaTabela).AsString(100).Nullable();
		Create.Column("CentroDeCustosAjustes2").OnTable(_nomeDaTabela).AsString(100).Nullable();
		Create.Column("CentroDeCustosAjustes3").OnTable(_nomeDaTabela).AsString(100).Nullable();
		Create.Column("CentroDeCustosAjustes4").OnTable(_nomeDaTabela).AsString(100).Nullable();
		Create.Column("CentroDeCustosAjustes5").OnTable(_nomeDaTabela).AsString(100).Nullable();
	}

    public override void Down()
    {
        // Down must list exactly the five names created in Up. A name that is missing here would
        // leave its column behind after rollback.
        Delete.Column("CentroDeCustosAjustes").FromTable(_nomeDaTabela);
        Delete.Column("CentroDeCustosAjustes2").FromTable(_nomeDaTabela);
        Delete.Column("CentroDeCustosAjustes3").FromTable(_nomeDaTabela);
        Delete.Column("CentroDeCustosAjustes4").FromTable(_nomeDaTabela);
        Delete.Column("CentroDeCustosAjustes5").FromTable(_nomeDaTabela);

    }
}
