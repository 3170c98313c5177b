/*
 * Creates the card contract table when it is absent and drops it on Down only when it is present.
 * Up inserts no rows and never alters an existing table, so a database that already has the table
 * keeps its columns even if they differ from this list. Per contract, the table holds the
 * consolidator and operator codes, the branch, the account for each kind of posting, the
 * reconciliation options and the web service settings.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the card contract table on a fresh company database, before the first migration that
/// alters it, with the columns of its entity, but CentroDeCustosAjustes, CentroDeCustosAjustes2,
/// CentroDeCustosAjustes3, CentroDeCustosAjustes4, CentroDeCustosAjustes5, ContasReceberAgrupado,
/// GerarLcmAgrupadoComprovanteCartao, HabilitaCentroDeCustosParaAjustes, MatrizId,
/// ValidarValoresConciliacaoAutomatica, WsChaveAutorizacaoEncryptedData, WsChaveAutorizacaoRawData
/// and WsCodigoDoLayout, which later migrations add.
/// </summary>
[Migration(20190128162800, "Criação da tabela IV_IB_ContratosDeCartaoDeCredito")]
public class _20190128162800_Criacao_da_Tabela_ContratosDeCartaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratosDeCartaoDeCredito");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Codigo is an int identity assigned on insert. ConsolidadorCodigo and OperadoraCodigo are
        // text of up to 100 characters, and no foreign key is declared, so nothing in the database
        // ties them to the consolidator table's 10-character codes; a contract can name a code
        // that no row has. VariacaoParaConciliacaoManual is decimal(19, 6), so a tolerance such as
        // 0.05 is kept as 0.050000. Every text column is capped at 100 characters, including the
        // web service URL, key, user and password.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Descricao").AsString(100).Nullable()
            .WithColumn("NumeroDoContrato").AsString(100).Nullable()
            .WithColumn("ConsolidadorCodigo").AsString(100).Nullable()
            .WithColumn("OperadoraCodigo").AsString(100).Nullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("DataInicio").AsDateTime().Nullable()
            .WithColumn("DataCadastro").AsDateTime().Nullable()
            .WithColumn("ContaContabilBanco").AsString(100).Nullable()
            .WithColumn("ContaContabilProvisao").AsString(100).Nullable()
            .WithColumn("ContaContabilComissao").AsString(100).Nullable()
            .WithColumn("ContaContabilAntecipacao").AsString(100).Nullable()
            .WithColumn("ContaContabilCancelamento").AsString(100).Nullable()
            .WithColumn("ContaContabilAluguel").AsString(100).Nullable()
            .WithColumn("ContaContabilCompensacao").AsString(100).Nullable()
            .WithColumn("ContaContabilAjusteDebito").AsString(100).Nullable()
            .WithColumn("ContaContabilAjusteCredito").AsString(100).Nullable()
            .WithColumn("OrigemConta").AsInt32().Nullable()
            .WithColumn("CartaoCreditoId").AsInt32().Nullable()
            .WithColumn("MetodoDePagamentoCartaoId").AsInt32().Nullable()
            .WithColumn("IdentificarComprovantePor").AsInt32().Nullable()
            .WithColumn("OrigemNumeroDoComprovante").AsInt32().Nullable()
            .WithColumn("RemoverZeroEsquerdaComprovante").AsBoolean().Nullable()
            .WithColumn("ConciliacaoConsolidada").AsBoolean().Nullable()
            .WithColumn("GerarComprovanteCartao").AsBoolean().Nullable()
            .WithColumn("DepositoNaContaInformadaNoArquivo").AsBoolean().Nullable()
            .WithColumn("GravarNrComprovanteLcmDeposito").AsBoolean().Nullable()
            .WithColumn("UsarDataTransacaoCartao").AsBoolean().Nullable()
            .WithColumn("UsarProjetoDoEquipamento").AsBoolean().Nullable()
            .WithColumn("VariacaoParaConciliacaoManual").AsDecimal(19, 6).Nullable()
            .WithColumn("HabilitarCentrosDeCustos").AsBoolean().Nullable()
            .WithColumn("CentroDeCustos").AsString(100).Nullable()
            .WithColumn("CentroDeCustos2").AsString(100).Nullable()
            .WithColumn("CentroDeCustos3").AsString(100).Nullable()
            .WithColumn("CentroDeCustos4").AsString(100).Nullable()
            .WithColumn("CentroDeCustos5").AsString(100).Nullable()
            .WithColumn("CodigoLoja").AsString(100).Nullable()
            .WithColumn("WsUrl").AsString(100).Nullable()
            .WithColumn("WsChaveDeAutorizacao").AsString(100).Nullable()
            .WithColumn("WsUsuario").AsString(100).Nullable()
            .WithColumn("WsSenha").AsString(100).Nullable();
    }

    /// <summary>
    /// Dropping the table removes every stored contract along with it. The existence check keeps
    /// Down from failing on a database where the table is already gone.
    /// </summary>
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
