/*
 * Adds three nullable string columns to the billing-prefixed BillOfExchange table in one Alter
 * chain: NumeroNota (20 characters), SerieNota (10) and StatusNota (2). Because they are nullable,
 * existing rows need no default.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261023100000L,
    "Criação campos [NumeroNota], [SerieNota] e [StatusNota] na tabela [BillOfExchange]")]
public class _20261023100000_Criacao_Campos_NumeroNota_SerieNota_StatusNota_Na_Tabela_BillOfExchange : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BillOfExchange");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
            .AddColumn(name: "NumeroNota")
            .AsString(20)
            .Nullable()
            .AddColumn(name: "SerieNota")
            .AsString(10)
            .Nullable()
            .AddColumn(name: "StatusNota")
            .AsString(2)
            .Nullable();
    }

    public override void Down()
    {
        // Each column is dropped by its own statement, and all three must be dropped for Down to
        // fully undo Up.
        Delete.Column("NumeroNota").FromTable(_nomeDaTabela);
        Delete.Column("SerieNota").FromTable(_nomeDaTabela);
        Delete.Column("StatusNota").FromTable(_nomeDaTabela);
    }
}
