/*
 * Changes the Stark Bank bank code from 10003 to 665 in every statement table that holds it. Up
 * and Down call the same helper with the two codes swapped.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260930085701,
    "Atualização do código do banco Stark Bank de [10003] para [665] nos extratos bancários")]
public class _20260930085701_Atualizacao_Codigo_Do_Banco_StarkBank_Nos_Extratos : Migration
{
    /// <summary>
    /// The codes are strings, so they must match the stored text exactly. For example, "10003"
    /// matches but a numeric 10003 would not be used here.
    /// </summary>
    private const string CodigoAntigoDoStarkBank = "10003";
    private const string CodigoAtualDoStarkBank = "665";
    private readonly string _nomeDaTabelaExtratoConfiguracao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");

    private readonly string _nomeDaTabelaExtratoConfiguracaoContas =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoContas");

    private readonly string _nomeDaTabelaExtratoProcessamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamento");

    private readonly string _nomeDaTabelaExtratoProcessamentoLinha =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamentoLinha");

    public override void Up()
    {
        AtualizarCodigoDoBanco(CodigoAntigoDoStarkBank, CodigoAtualDoStarkBank);
    }

    public override void Down()
    {
        AtualizarCodigoDoBanco(CodigoAtualDoStarkBank, CodigoAntigoDoStarkBank);
    }

    /// <summary>
    /// Updates four tables in turn and only touches rows whose code equals codigoDe. A table with
    /// no matching rows is left unchanged, and rows with other bank codes are never modified.
    /// </summary>
    private void AtualizarCodigoDoBanco(string codigoDe, string codigoPara)
    {
        Update.Table(_nomeDaTabelaExtratoConfiguracao)
            .Set(new { CodigoDoBanco = codigoPara })
            .Where(new { CodigoDoBanco = codigoDe });

        Update.Table(_nomeDaTabelaExtratoConfiguracaoContas)
            .Set(new { CodigoDoBanco = codigoPara })
            .Where(new { CodigoDoBanco = codigoDe });

        Update.Table(_nomeDaTabelaExtratoProcessamento)
            .Set(new { CodigoDoBanco = codigoPara })
            .Where(new { CodigoDoBanco = codigoDe });

        Update.Table(_nomeDaTabelaExtratoProcessamentoLinha)
            .Set(new { CodigoDoBanco = codigoPara })
            .Where(new { CodigoDoBanco = codigoDe });

        // ExtratoProcessamentoLinha has a second bank column for the debit account. It is updated
        // separately, so a line whose two codes differ has each one converted on its own.
        Update.Table(_nomeDaTabelaExtratoProcessamentoLinha)
            .Set(new { CodigoDoBancoContaDeDebito = codigoPara })
            .Where(new { CodigoDoBancoContaDeDebito = codigoDe });
    }
}
