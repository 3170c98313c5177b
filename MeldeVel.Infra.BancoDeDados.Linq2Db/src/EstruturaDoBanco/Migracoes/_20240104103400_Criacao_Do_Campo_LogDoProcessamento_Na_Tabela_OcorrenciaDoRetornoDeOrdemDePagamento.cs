using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds the processing log to the payment-return occurrence table, where it is missing: no
/// migration creates it, and 20240104103500 widens it after this one.
/// </summary>
[Migration(20240104103400, "Criação do campo [LogDoProcessamento] na tabela [OcorrenciaDoRetornoDeOrdemDePagamento]")]
public class _20240104103400_Criacao_Do_Campo_LogDoProcessamento_Na_Tabela_OcorrenciaDoRetornoDeOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "LogDoProcessamento")?.AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Column("LogDoProcessamento").Exists())
            Delete.Column("LogDoProcessamento").FromTable(_nomeDaTabela);
    }
}
