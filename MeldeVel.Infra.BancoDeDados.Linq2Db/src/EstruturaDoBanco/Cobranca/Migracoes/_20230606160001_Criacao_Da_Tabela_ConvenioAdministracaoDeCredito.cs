/*
 * Creates the ConvenioAdministracaoDeCredito table, named through PrefixoDeTabela rather than
 * PrefixoDaCobranca, with an identity key and nullable data columns, and drops it on rollback.
 * Before building the columns, Up resolves ITiposDeConexaoComBancoDeDados so that the Inativo
 * column's type can depend on its EhHana flag. Migrations 20230606160003 to 20230606160005 alter
 * this same table and need it to exist first.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160001, TransactionBehavior.Default, "Criação da Tabela ConvenioAdministracaoDeCredito")]
    public class _20230606160001_Criacao_Da_Tabela_ConvenioAdministracaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConvenioAdministracaoDeCredito");

        public override void Up()
        {
            // The EhHana value from this service is passed to AsBool below; if resolving throws,
            // Up stops before any table is created.
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();

            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity()
                .WithColumn("Convenio").AsInt32().Nullable()
                .WithColumn("DataConvenio").AsDateTime().Nullable()
                .WithColumn("EntidadeId").AsInt32().Nullable()
                .WithColumn("Descricao").AsString(300).Nullable()
                .WithColumn("Inativo").AsBool(tiposDeConexaoComBancoDeDados.EhHana).Nullable() // Adição da função AsBool para tratar valor booleano, permitindo assim usar o null.
                .WithColumn("DataInativacao").AsDateTime().Nullable()
                .WithColumn("SequenciaRemessa").AsInt32().Nullable()
                .WithColumn("SerieDoCliente").AsString(20).Nullable()
                .WithColumn("NomeDoArquivoDeRemessa").AsString(100).Nullable()
                .WithColumn("DiretorioParaRemessa").AsString(300).Nullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
