/*
 * Adds the credit-administration remittance line table when absent and drops it on rollback when
 * present. Each row, keyed by a generated Codigo, holds one boleto's status, amounts, due and
 * payment dates and payer. RemessaId, BoletoId and CotasAReceberId are plain integer columns that
 * carry no declared foreign keys.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the credit-administration remittance line table on a fresh database, with the columns of
/// its entity but those later migrations add (SerialDaNf, InscricaoSacado, NaoIdentificado,
/// ReservadoSerasa1 to 3, MovimentoId, SaldoDaParcela, CodigoRetorno, MotivoBaixa).
/// </summary>
[Migration(20260115160013, "Criação da tabela IV_IB_AdministracaoDeCreditoRemessaLinha")]
public class _20260115160013_Criacao_da_Tabela_AdministracaoDeCreditoRemessaLinha : Migration
{
    /// <summary>
    /// Read by the existence checks, the create, the drop and the key name (PK_, the name,
    /// _Codigo).
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCreditoRemessaLinha");

    public override void Up()
    {
        // An existing table is left untouched, including any columns it already has.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("RemessaId").AsInt32().Nullable()
            .WithColumn("OperacaoId").AsInt32().Nullable()
            .WithColumn("AdminCreditoStatus").AsInt32().Nullable()
            .WithColumn("BoletoId").AsInt32().Nullable()
            .WithColumn("BoletoStatus").AsInt32().Nullable()
            .WithColumn("NossoNumero").AsString(50).Nullable()
            .WithColumn("ValorBoleto").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("BoletoVencimento").AsDateTime().Nullable()
            .WithColumn("DataPagamento").AsDateTime().Nullable()
            .WithColumn("MeioDePagamento").AsString(50).Nullable()
            .WithColumn("DataDocumento").AsDateTime().Nullable()
            .WithColumn("EmpresaId").AsInt32().Nullable()
            .WithColumn("CotasAReceberId").AsInt32().Nullable()
            .WithColumn("DocumentoId").AsString(50).Nullable()
            .WithColumn("TipoDeDocumentoId").AsInt32().Nullable()
            .WithColumn("ParcelaId").AsInt32().Nullable()
            .WithColumn("ParceiroCodigo").AsString(15).Nullable()
            .WithColumn("ParceiroNome").AsString(100).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
