/*
 * Adds a nullable boolean column AtribuirProjetoDocumentoPagamento to ContratoDePagamento with a
 * default value written differently for Hana and for other databases.
 */
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20191010115856, "Criação de Campo [AtribuirProjetoDocumentoPagamento] tabela de contrato bancario de pagamento")]
    public class _20191010115856_Criacao_Campo_Atribuir_Projeto_Documento_Pagamento_Tabela_Contrato_Bancario : Migration
    {
        public override void Up()
        {
            // Resolved at run time to learn whether the target database is Hana.
            var tiposDeConexoesComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // RawSql puts false into the SQL text as is for Hana; other databases get the integer
            // 0. The cast to object gives both branches of the conditional a common type.
            object valorPadraoDoCampo = tiposDeConexoesComBancoDeDados.EhHana ? RawSql.Insert("false") : (object)0;

            Create.Column(_atribuirProjetoDocumentoPagamento)
                .OnTable(_nomeDaTabela)
                .AsBool(tiposDeConexoesComBancoDeDados.EhHana)
                .WithDefaultValue(valorPadraoDoCampo)
                .Nullable();
        }

        public override void Down()
        {
            Delete.Column(_atribuirProjetoDocumentoPagamento).FromTable(_nomeDaTabela);
        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");
        private readonly string _atribuirProjetoDocumentoPagamento = "AtribuirProjetoDocumentoPagamento";
    }
}
