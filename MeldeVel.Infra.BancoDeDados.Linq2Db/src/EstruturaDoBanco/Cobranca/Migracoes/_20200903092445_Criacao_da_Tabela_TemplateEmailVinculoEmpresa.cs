/*
 * Creates the cobrança table that links an e-mail template to a company, and drops the whole table
 * on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20200903092445, "Criação da Tabela TemplateEmailVinculoEmpresa")]
    public class _20200903092445_Criacao_da_Tabela_TemplateEmailVinculoEmpresa : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("TemplateEmailVinculoEmpresa");

        public override void Up()
        {
            // Codigo is an identity primary key whose constraint name is built from the prefixed
            // table name. The other columns are nullable and have no foreign keys, so any id
            // values are accepted.
            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
                .WithColumn("TemplateId").AsInt32().Nullable()
                .WithColumn("EmpresaId").AsInt32().Nullable()
                .WithColumn("EmpresaNome").AsString(100).Nullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
