/*
 * Adds a nullable DataRealVencimento date-time column to OcorrenciaDoRetornoDeOrdemDePagamento.
 * Down removes the column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260924201210,
    "Criação do Campo [DataRealVencimento] na Tabela OcorrenciaDoRetornoDeOrdemDePagamento")]
public class _20260924201210_Criacao_Campo_DataRealVencimento_Na_Tabela_OcorrenciaDoRetornoDeOrdemDePagamento :
    Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento");

    public override void Up()
    {
        // The column is nullable, so rows that already exist receive null instead of a required
        // default.
        Create.Column("DataRealVencimento").OnTable(_nomeDaTabela).AsDateTime().Nullable();
    }

    public override void Down()
    {
        Delete.Column("DataRealVencimento").FromTable(_nomeDaTabela);
    }
}
