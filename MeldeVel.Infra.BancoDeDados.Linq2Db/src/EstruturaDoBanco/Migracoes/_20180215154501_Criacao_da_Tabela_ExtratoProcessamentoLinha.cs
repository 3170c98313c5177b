/*
 * Defines a FluentMigrator migration whose Up creates the ExtratoProcessamentoLinha table and
 * whose Down drops it. The table has an identity key, a required ProcessamentoId and nullable
 * bank, account, accounting-entry and reconciliation columns. Its version is higher than that of
 * the ExtratoProcessamento migration, so the runner creates this table after that one and, on
 * rollback, drops it first.
 */
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;
using MeldeVel.Infra.Tipos;
using FluentMigrator;
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180215154501, "Criação da Tabela ExtratoProcessamentoLinha")]
    public class _20180215154501_Criacao_da_Tabela_ExtratoProcessamentoLinha : Migration
    {
        /// <summary>
        /// Computed once per instance and shared by Up and Down, so the primary key name and the
        /// dropped table match the table that was created.
        /// </summary>
        private readonly string _nomeDaTabela = PrefixoDeTabela("ExtratoProcessamentoLinha");

        public override void Up()
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela).Identity()
                .WithColumn("ProcessamentoId").AsInt32()
                .WithColumn("CodigoDaFilial").AsInt32().Nullable()
                .WithColumn("Convenio").AsString(20).Nullable()
                .WithColumn("DataContabil").AsDateTime().Nullable()
                .WithColumn("DataLancamento").AsDateTime().Nullable()
                .WithColumn("Banco").AsString(10).Nullable()
                .WithColumn("Agencia").AsString(10).Nullable()
                .WithColumn("Conta").AsString(20).Nullable()
                .WithColumn("TipoDeInscricao").AsInt32().Nullable()
                .WithColumn("NumeroDaInscricao").AsString(20).Nullable()
                .WithColumn("Documento").AsString(50).Nullable()
                .WithColumn("NumeroLancamento").AsString(20).Nullable()
                .WithColumn("Categoria").AsString(200).Nullable()
                .WithColumn("Historico").AsString(240).Nullable()
                .WithColumn("Ocorrencia").AsString(100).Nullable()
                .WithColumn("ValorLancamento").AsDecimal().Nullable()
                .WithColumn("BancoOrigem").AsString(10).Nullable()
                .WithColumn("AgenciaOrigem").AsString(10).Nullable()
                .WithColumn("ContaOrigem").AsString(20).Nullable()
                .WithColumn("TipoDeOperacao").AsInt32().Nullable()
                .WithColumn("TipoDeLancamento").AsInt32().Nullable()
                .WithColumn("ContaContabil").AsString(30).Nullable()
                .WithColumn("OrigemDaContraPartida").AsInt32().Nullable()
                .WithColumn("ContaContabilContraPartida").AsString(30).Nullable()
                .WithColumn("CriterioDaConciliacao").AsInt32().Nullable()
                .WithColumn("CodigoDoExtratoNoSap").AsInt32().Nullable()
                .WithColumn("Conciliado").AsBool(false).Nullable()
                .WithColumn("TransacaoId").AsInt32().Nullable()
                .WithColumn("LinhaId").AsInt32().Nullable()
                .WithColumn("PreLancamento").AsInt32().Nullable()
                .WithColumn("ConciliacaoId").AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
