/*
 * Adds the cheque-custody table when absent and drops it on rollback when present. Each row, keyed
 * by a generated Codigo, records one cheque's bank details, dates and value. It refers to deposit,
 * remittance, contract and journal entries through integer columns with no declared foreign keys.
 * Up checks the live schema first, so it can run on a database that already has the table.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the cheque-custody table on a fresh database, with the columns of its entity but
/// AgenciaContrato and ContaContrato, which a later migration adds.
/// </summary>
[Migration(20260115160009, "Criação da tabela IV_IB_CustodiaDeCheque")]
public class _20260115160009_Criacao_da_Tabela_CustodiaDeCheque : Migration
{
    /// <summary>
    /// Reused for the key name (PK_, the name, _Codigo) and for both existence checks.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeCheque");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("CodigoCheque").AsInt32().Nullable()
            .WithColumn("NumeroCheque").AsInt32().Nullable()
            .WithColumn("PaisBanco").AsString(3).Nullable()
            .WithColumn("NumeroBanco").AsString(30).Nullable()
            .WithColumn("Agencia").AsString(20).Nullable()
            .WithColumn("Conta").AsString(50).Nullable()
            .WithColumn("ContaContabil").AsString(15).Nullable()
            .WithColumn("StatusId").AsInt32().Nullable()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("DataCheque").AsDateTime().Nullable()
            .WithColumn("DataCredito").AsDateTime().Nullable()
            .WithColumn("DataDeposito").AsDateTime().Nullable()
            .WithColumn("Detalhes").AsString(254).Nullable()
            .WithColumn("CodigoParceiro").AsString(15).Nullable()
            .WithColumn("NomeParceiro").AsString(100).Nullable()
            .WithColumn("DataRecibo").AsDateTime().Nullable()
            .WithColumn("CotasAReceberId").AsInt32().Nullable()
            .WithColumn("ValorCheque").AsDecimal(19, 6).Nullable()
            .WithColumn("EhPreDatado").AsBoolean().Nullable()
            .WithColumn("DepositoId").AsInt32().Nullable()
            .WithColumn("Moeda").AsString(3).Nullable()
            .WithColumn("RemessaId").AsInt32().Nullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("DataRemessa").AsDateTime().Nullable()
            .WithColumn("AgenciaEntrega").AsString(20).Nullable()
            .WithColumn("LancamentoCustodiaId").AsInt32().Nullable()
            .WithColumn("LancamentoCustodiaData").AsDateTime().Nullable()
            .WithColumn("LancamentoCompensacaoId").AsInt32().Nullable()
            .WithColumn("CodigoDeBarra").AsString(100).Nullable()
            .WithColumn("LancamentoEstrono").AsInt32().Nullable();
    }

    public override void Down()
    {
        // Does nothing when the table is already gone.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
