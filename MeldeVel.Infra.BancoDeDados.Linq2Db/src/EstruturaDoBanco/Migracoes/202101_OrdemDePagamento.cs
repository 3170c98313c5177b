/*
 * Two FluentMigrator migrations set up payment orders: the first creates a status lookup table and
 * fills it from an in-memory code-to-description map, and the second creates the order table and a
 * table linking orders to payments. FluentMigrator applies migrations in ascending version order,
 * so the status table is created before the order tables. Each Down drops only what its own Up
 * created.
 */
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151012215020)]
    public class _20151012215020_Criacao_dos_Status_Da_Ordem_de_Pagamento : Migration
    {
        /// <summary>
        /// Prefixed table name, computed once when the class is first used and reused by Up, the
        /// primary key name and Down.
        /// </summary>
        public static string NomeDaTabelaDeStatusDaOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("StatusDaOrdemDePagamento");

        /// <summary>
        /// Each entry becomes one row in Up; the int keys 0 to 3 fit the Int16 Codigo column.
        /// </summary>
        private readonly Dictionary<int, string> _listaDeStatus = new Dictionary<int, string>
        {
            [0] = "Nenhum",
            [1] = "Aberto",
            [2] = "Processado",
            [3] = "Cancelado"
        };

        public override void Up()
        {
            Create.Table(NomeDaTabelaDeStatusDaOrdemDePagamento)
                .WithColumn("Codigo").AsInt16().PrimaryKey("PK_" + NomeDaTabelaDeStatusDaOrdemDePagamento + "_Codigo")
                .WithColumn("Descricao").AsString(300);

            // One insert per map entry; adding an entry here adds a row only on databases that
            // have not yet applied this version.
            foreach(var itemDaLista in _listaDeStatus)
                Insert.IntoTable(NomeDaTabelaDeStatusDaOrdemDePagamento).Row(new { Codigo = itemDaLista.Key, Descricao = itemDaLista.Value });
        }

        public override void Down()
        {
            Delete.Table(NomeDaTabelaDeStatusDaOrdemDePagamento);
        }
    }

    [Migration(20151012215023)]
    public class _20151012215023_Criacao_das_Tabelas_de_Ordem_de_Pagamento : Migration
    {
        private static readonly string TabelaDeOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OrdemDePagamento");

        private readonly string _tabelaDePagamentosOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

        public override void Up()
        {
            var tiposDeConexaoComBancoDeDados = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();
            // The Aprovado default depends on the database: on HANA a raw SQL false literal is
            // emitted, elsewhere the integer 0.
            object valorDefaultEhHana = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : 0;

            Create.Table(TabelaDeOrdemDePagamento)
                  .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + TabelaDeOrdemDePagamento + "_Codigo").Identity()
                  .WithColumn("CodigoDoContratoBancario").AsInt32()
                  .WithColumn("DataDeCriacao").AsDateTime().WithDefault(SystemMethods.CurrentDateTime)
                  .WithColumn("NomeDoArquivo").AsString(200).NotNullable()
                  .WithColumn("Status").AsInt16()
                  .WithColumn("CodigoDoUsuario").AsInt32().NotNullable()
                  .WithColumn("Aprovado").AsBool(tiposDeConexaoComBancoDeDados.EhHana).Nullable().WithDefaultValue(valorDefaultEhHana);

            // Both columns are marked primary key, so a row is identified by the pair of order
            // code and payment code.
            Create.Table(_tabelaDePagamentosOrdemDePagamento)
                  .WithColumn("CodigoDaOrdemDePagamento").AsInt32().PrimaryKey()
                  .WithColumn("CodigoDoPagamento").AsInt64().PrimaryKey()
                  .WithColumn("CodigoDeContaAReceber").AsInt32().Nullable().WithDefaultValue(0);
                 
        }

        public override void Down()
        {
            // Drops the tables in reverse of their creation order in Up.
            Delete.Table(_tabelaDePagamentosOrdemDePagamento);
            Delete.Table(TabelaDeOrdemDePagamento);
        }

    }
}
