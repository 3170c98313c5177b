/*
 * Creates the slip status lookup table and fills it with one row per listed status, unless the
 * table already exists, in which case Up does nothing at all. Down drops the table only when it is
 * there, so both directions can run against a database whose state differs from the version
 * record.
 */
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the add-on's slip status table (the OBOE SituacaoDoBoleto values) with its statuses,
/// where it is missing: no migration creates it, and 20160914171130 (7), 20190226152202 (-1) and
/// 20261005100001 (11) insert their statuses into it after this one.
/// </summary>
[Migration(20160914171100, "Criação da tabela [BoletoSituacao]")]
public class _20160914171100_Criacao_da_Tabela_BoletoSituacao : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoletoSituacao");

    /// <summary>
    /// Keys are the enum values cast to int, so each stored Codigo equals the number the domain
    /// uses for that status. If two members shared a value, this initializer would throw when the
    /// migration object is built.
    /// </summary>
    private readonly Dictionary<int, string> _situacoes = new()
    {
        { (int)BoletoSituacao.Gerado, "Gerado" },
        { (int)BoletoSituacao.Remessa, "Remessa" },
        { (int)BoletoSituacao.Agendado, "Agendado" },
        { (int)BoletoSituacao.Rejeitado, "Rejeitado" },
        { (int)BoletoSituacao.Liquidado, "Liquidado" },
        { (int)BoletoSituacao.Cancelado, "Cancelado" },
        { (int)BoletoSituacao.Estorno, "Estorno" },
        { (int)BoletoSituacao.EmProcessamento, "Em Processamento" },
        { (int)BoletoSituacao.AguardandoAssinatura, "Aguardando Assinatura" },
        { (int)BoletoSituacao.Antecipado, "Antecipado" },
        { (int)BoletoSituacao.BaixadoDevidoAArquivosEmDuplicidade, "Baixado Devido a Arquivos em Duplicidade" },
        { (int)BoletoSituacao.Rateio, "Rateio" },
        { (int)BoletoSituacao.NaoFoiLidoPeloContasAPagar, "Não Foi Lido pelo Contas a Pagar" },
        { (int)BoletoSituacao.ProntoParaEnviar, "Pronto para Enviar" }
    };

    public override void Up()
    {
        // Returning here also skips the inserts, so on an existing table no status is added or
        // updated, not even one listed below.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Codigo has no identity, so the codes come only from the dictionary keys; Descricao holds
        // up to 100 characters.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo")
            .WithColumn("Descricao").AsString(100).Nullable();

        foreach (var situacao in _situacoes)
            Insert.IntoTable(_nomeDaTabela).Row(new { Codigo = situacao.Key, Descricao = situacao.Value });
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
