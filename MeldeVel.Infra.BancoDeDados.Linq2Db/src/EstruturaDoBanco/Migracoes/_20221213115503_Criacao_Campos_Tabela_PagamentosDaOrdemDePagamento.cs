/*
 * Adds the nullable PermitirRiscoSacado boolean column to the prefixed
 * PagamentosDaOrdemDePagamento table, and Down deletes it. The default is false on HANA and 0 on
 * SQL Server.
 */
using FluentMigrator;
using FluentMigrator.SqlServer;

using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221213115503, "Criação do Campo [PermitirRiscoSacado] na tabela PagamentosDaOrdemDePagamento")]
public class _20221213115503_Criacao_Campos_Tabela_PagamentosDaOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = "PagamentosDaOrdemDePagamento".PrefixoDeTabela();

    public override void Up()
    {
        var tec = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        var defaultValue = tec.EhHana ? RawSql.Insert("false") : (object)0;

        // Goes through Alter.Table and AddColumn, but the type, default and nullability match the
        // Create.Column form used above.
        Alter.Table(_nomeDaTabela).AddColumn("PermitirRiscoSacado").AsBool(tec.EhHana).WithDefaultValue(defaultValue).Nullable();
    }

    public override void Down()
    {
        Delete.Column("PermitirRiscoSacado").FromTable(_nomeDaTabela);
    }
}
