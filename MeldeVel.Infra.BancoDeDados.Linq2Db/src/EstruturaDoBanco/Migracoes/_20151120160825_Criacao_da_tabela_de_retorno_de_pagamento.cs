/*
 * Creates three tables for payment-order returns: a status lookup, the return header and its
 * occurrences. It then seeds the status table from a fixed dictionary. All table names come from
 * the static fields at the bottom of the class, which pass a base name through PrefixoDeTabela. Up
 * creates the tables before inserting the status rows. Down drops the same tables in the reverse
 * order.
 */
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151120160825)]
    public class _20151120160825_Criacao_da_tabela_de_retorno_de_pagamento : Migration
    {
        /// <summary>
        /// Each entry becomes one row of the status table, with the key as Codigo and the value as
        /// Descricao. Because every code is explicit, the dictionary's enumeration order does not
        /// change the result. Each description fits the 30-character column; the longest, "Não
        /// Informado", has 13 characters.
        /// </summary>
        private readonly Dictionary<int, string> _statusRetornoDeOrdemDePagamento = new Dictionary<int, string>
        {
            {0, "Não Informado"},
            {1, "Aberto"},
            {2, "Validado"},
            {3, "Processado"},
        };

        public override void Up()
        {
            // Codigo here has no Identity, so the codes supplied by the seed loop are stored
            // exactly as given, from 0 to 3. The key name is the prefixed table name joined to
            // "PK_" and "_Codigo".
            Create.Table(StatusDoRetornoDeOrdemDePagamento)
                .WithColumn("Codigo").AsInt16().PrimaryKey("PK_" + StatusDoRetornoDeOrdemDePagamento + "_Codigo")
                .WithColumn("Descricao").AsString(30).NotNullable();

            // Codigo is an identity column that the database generates. Status is Int16, the same
            // type as the lookup table's key, but no foreign key is declared between them.
            Create.Table(RetornoDeOrdemDePagamento)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + RetornoDeOrdemDePagamento + "_Codigo").Identity()
                .WithColumn("Descricao").AsString(300).NotNullable()
                .WithColumn("Status").AsInt16()
                .WithColumn("CodigoDoContrato").AsInt32().NotNullable()
                .WithColumn("DataDeCriacao").AsDateTime()
                .WithColumn("DebitoDoBanco").AsDecimal(10, 2)
                .WithColumn("DebitoDoBancoManual").AsDecimal(10, 2)
                .WithColumn("DefinirManual").AsBool();

            // RetornoPagamento_Id, the last column, is a plain Int32 with no constraint tying it
            // to another table.
            Create.Table(OcorrenciaDoRetornoDeOrdemDePagamento)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + OcorrenciaDoRetornoDeOrdemDePagamento + "_Codigo").Identity()
                .WithColumn("Status").AsInt16()
                .WithColumn("Situacao").AsInt16()
                .WithColumn("Data").AsDateTime()
                .WithColumn("Pago").AsBool()
                .WithColumn("NumeroDoControle").AsInt32()
                .WithColumn("Documento").AsString().Nullable()
                .WithColumn("Desconto").AsDecimal(10, 2)
                .WithColumn("Juros").AsDecimal(10, 2)
                .WithColumn("Multa").AsDecimal(10, 2)
                .WithColumn("OutrasTaxas").AsDecimal(10, 2)
                .WithColumn("ValorPago").AsDecimal(10, 2)
                .WithColumn("TaxaBancaria").AsDecimal(10, 2)
                .WithColumn("ValorLancamento").AsDecimal(10, 2)
                .WithColumn("JurosDeDesconto").AsDecimal(10, 2)
                .WithColumn("IofDeDesconto").AsDecimal().Nullable()
                .WithColumn("TipoDePagamento").AsString().Nullable()
                .WithColumn("TipoDePagamentoAnterior").AsString().Nullable()

                .WithColumn("DescricaoDaOcorrencia").AsString().Nullable()
                .WithColumn("Ocorrencia").AsString(50).NotNullable()
                .WithColumn("Boleto").AsInt32().Nullable()
                .WithColumn("Manual").AsBool().Nullable()
                .WithColumn("ParcelaFechada").AsBool().Nullable()
                .WithColumn("Nome").AsString().Nullable()
                .WithColumn("NumeroDoDocumento").AsInt16().Nullable()
                .WithColumn("SerialDaNf").AsInt32().Nullable()
                .WithColumn("TipoDoDocumento").AsString().Nullable()
                .WithColumn("ParcelasAgrupadas").AsBool().Nullable()
                .WithColumn("Agencia").AsInt32().Nullable()
                .WithColumn("CodigoCedente").AsInt32().Nullable()
                .WithColumn("Carteira").AsString().Nullable()
                .WithColumn("ContaBancaria").AsInt32().Nullable()
                .WithColumn("Identificado").AsBool().Nullable()
                .WithColumn("RetornoPagamento_Id").AsInt32();

            // The inserts are declared after the Create.Table calls in the same Up, so the rows
            // target a table that already exists. The anonymous object's property names must match
            // the column names Codigo and Descricao.
            foreach (var pair in _statusRetornoDeOrdemDePagamento)
                Insert
                    .IntoTable(StatusDoRetornoDeOrdemDePagamento)
                    .Row(new { Codigo = pair.Key, Descricao = pair.Value});
        }

        /// <summary>
        /// Drops occurrences first and the status lookup last, which is the reverse of the creation
        /// order in Up.
        /// </summary>
        public override void Down()
        {
            Delete.Table(OcorrenciaDoRetornoDeOrdemDePagamento);
            Delete.Table(RetornoDeOrdemDePagamento);
            Delete.Table(StatusDoRetornoDeOrdemDePagamento);
        }

        /// <summary>
        /// Static readonly fields are initialised before the class is first used, so Up and Down
        /// can read them even though they are declared below.
        /// </summary>
        private static readonly string RetornoDeOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RetornoDeOrdemDePagamento");
        private static readonly string StatusDoRetornoDeOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("StatusDoRetornoDeOrdemDePagamento");
        private static readonly string OcorrenciaDoRetornoDeOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento");
    }
}
