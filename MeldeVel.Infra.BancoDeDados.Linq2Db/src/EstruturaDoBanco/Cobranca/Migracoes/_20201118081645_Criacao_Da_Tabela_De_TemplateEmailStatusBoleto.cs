/*
 * Creates the cobrança table that pairs a boleto status, by id and description, with a template id
 * and a Selecionado flag. The flag's default depends on whether the connection is HANA, and
 * rollback drops the table.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20201118081645, "Criação da tabela [TemplateEmailStatusBoleto]")]
    public class _20201118081645_Criacao_Da_Tabela_De_TemplateEmailStatusBoleto : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("TemplateEmailStatusBoleto");

        public override void Up()
        {
            var tipoDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);
            // The default follows the rule used for the other boolean columns: raw false for HANA
            // and integer 0 elsewhere, boxed to object so the conditional has one type.
            var valorPadrao = tipoDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
                .WithColumn("Selecionado").AsBool(tipoDeConexaoComBancoDeDados.EhHana).WithDefaultValue(valorPadrao)
                .WithColumn("StatusId").AsInt32().Nullable()
                .WithColumn("StatusDesc").AsString(100).Nullable()
                .WithColumn("TemplateId").AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
