/*
 * Up creates the table only when it is missing and returns without change when it exists. Down
 * drops the table only when it is found. With the key and twenty-five nullable columns, this is
 * the widest table the migrations here create, and every column except Codigo may be left empty on
 * insert.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the cheque-custody return occurrence table on a fresh database, with the columns of its
/// entity (no migration creates it).
/// </summary>
[Migration(20260115160026, "Criação da tabela IV_IB_CustodiaDeChequeRetornoOcorrencia")]
public class _20260115160026_Criacao_da_Tabela_CustodiaDeChequeRetornoOcorrencia : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeChequeRetornoOcorrencia");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // OcorrenciaCodigo is text of up to 254 characters here, while the credit apportionment
        // table stores a column of the same name as an integer. NumeroDoCheque, CodigoCheque,
        // ChequeId and DepositoId are integers. EhPreDatado, Identificado and Processado are
        // nullable booleans, so each can be true, false or empty. The four amount columns are
        // decimal(19, 6), with up to 13 digits before the point. LogDoProcessamento is limited to
        // 254 characters like the other text columns. RetornoId has no foreign key declared.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("RetornoId").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("OcorrenciaCodigo").AsString(254).Nullable()
            .WithColumn("OcorrenciaNome").AsString(254).Nullable()
            .WithColumn("OcorrenciaDescricao").AsString(254).Nullable()
            .WithColumn("DataOcorrencia").AsDateTime().Nullable()
            .WithColumn("DataCheque").AsDateTime().Nullable()
            .WithColumn("DataCredito").AsDateTime().Nullable()
            .WithColumn("EhPreDatado").AsBoolean().Nullable()
            .WithColumn("Banco").AsString(254).Nullable()
            .WithColumn("Agencia").AsString(254).Nullable()
            .WithColumn("ContaBancaria").AsString(254).Nullable()
            .WithColumn("ChequeId").AsInt32().Nullable()
            .WithColumn("NumeroDoCheque").AsInt32().Nullable()
            .WithColumn("CodigoCheque").AsInt32().Nullable()
            .WithColumn("ValorCheque").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorIof").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorOutrasTaxas").AsDecimal(19, 6).Nullable()
            .WithColumn("Identificado").AsBoolean().Nullable()
            .WithColumn("ParceiroCodigo").AsString(254).Nullable()
            .WithColumn("ParceiroNome").AsString(254).Nullable()
            .WithColumn("Processado").AsBoolean().Nullable()
            .WithColumn("LogDoProcessamento").AsString(254).Nullable()
            .WithColumn("DepositoId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
