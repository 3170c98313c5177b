/*
 * Adds the renegotiation-parameter table when absent and drops it on rollback when present. Each
 * row, keyed by a generated Codigo, holds account codes of up to 15 characters, default
 * percentages, Boolean switches and e-mail texts. EmpresaId is a plain integer column, so nothing
 * in the schema stops one company from having several parameter rows.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the renegotiation-parameter table on a fresh database, with the columns of its entity but LogoId, LogoAltura and LogoLargura, which a later migration adds.
/// </summary>
[Migration(20260115160006, "Criação da tabela IV_IB_RenegociacaoParametro")]
public class _20260115160006_Criacao_da_Tabela_RenegociacaoParametro : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoParametro");

    public override void Up()
    {
        // Evaluated when Up runs, before any expression is queued, so an existing table is left
        // unchanged.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ContaRenegociacao").AsString(15).Nullable()
            .WithColumn("ContaTaxaRenegociacao").AsString(15).Nullable()
            .WithColumn("ContaJurosRenegociacao").AsString(15).Nullable()
            .WithColumn("ContaMultaRenegociacao").AsString(15).Nullable()
            .WithColumn("ContaControleRenegociacao").AsString(15).Nullable()
            .WithColumn("SequenciaGerencial").AsInt32().Nullable()
            .WithColumn("CodigoImposto").AsString(10).Nullable()
            .WithColumn("PercentualJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualTaxa").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualDesconto").AsDecimal(19, 6).Nullable()
            .WithColumn("PermitirEditarDescontoJurosMultaTaxa").AsBoolean().Nullable()
            .WithColumn("UsarContaControleDocumentoOrigem").AsBoolean().Nullable()
            .WithColumn("ObservacaoDoDiario").AsString(254).Nullable()
            .WithColumn("EmpresaId").AsInt32().Nullable()
            .WithColumn("DataCadastro").AsDateTime().Nullable()
            .WithColumn("UtilizacaoCodigo").AsString(10).Nullable()
            .WithColumn("CondicaoPagamento").AsInt32().Nullable()
            .WithColumn("EmailAssuntoCustomizado").AsString(500).Nullable()
            .WithColumn("EmailMensagemCustomizada").AsString(4000).Nullable()
            .WithColumn("LayoutReletorioId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
