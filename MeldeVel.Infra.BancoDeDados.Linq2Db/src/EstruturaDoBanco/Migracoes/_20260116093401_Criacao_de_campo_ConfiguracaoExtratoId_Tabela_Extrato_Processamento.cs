/*
 * Adds the nullable Int64 column ConfiguracaoExtratoId to ExtratoProcessamento, leaving it null on
 * existing rows, and drops it on Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260116093401, "Criação dos Campos [ConfiguracaoExtratoId] na Tabela ExtratoProcessamento")]
public class _20260116093401_Criacao_de_campo_ConfiguracaoExtratoId_Tabela_Extrato_Processamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamento");

    public override void Up()
    {
        // Migration 20260116094010 fills this column, so the column must exist first, and its
        // lower version number keeps that order.
        Create.Column("ConfiguracaoExtratoId").OnTable(_nomeDaTabela).AsInt64().Nullable();
    }

    public override void Down()
    {
        Delete.Column("ConfiguracaoExtratoId").FromTable(_nomeDaTabela);
    }
}
