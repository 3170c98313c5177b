/*
 * Adds U_NumeroNota, U_SerieNota and U_StatusNota to the billing-prefixed
 * BillOfExchangeInstallment table as nullable strings of 20, 10 and 2 characters. These match the
 * sizes of the columns added to BillOfExchange just before. Down drops all three.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261023100100L,
    "Criação campos [U_NumeroNota], [U_SerieNota] e [U_StatusNota] na tabela [BillOfExchangeInstallment]")]
public class _20261023100100_Criacao_Campos_NumeroNota_SerieNota_StatusNota_Na_Tabela_BillOfExchangeInstallment : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BillOfExchangeInstallment");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
            .AddColumn(name: "U_NumeroNota")
            .AsString(20)
            .Nullable()
            .AddColumn(name: "U_SerieNota")
            .AsString(10)
            .Nullable()
            .AddColumn(name: "U_StatusNota")
            .AsString(2)
            .Nullable();
    }

    public override void Down()
    {
        // Each column is dropped separately, mirroring the single chained Alter in Up.
        Delete.Column("U_NumeroNota").FromTable(_nomeDaTabela);
        Delete.Column("U_SerieNota").FromTable(_nomeDaTabela);
        Delete.Column("U_StatusNota").FromTable(_nomeDaTabela);
    }
}
