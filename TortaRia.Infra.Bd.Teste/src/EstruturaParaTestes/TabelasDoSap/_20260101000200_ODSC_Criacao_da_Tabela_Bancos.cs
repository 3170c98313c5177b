/*
 * Creates the ODSC bank table, fills it with a fixed list of bank codes and names, and drops it on
 * reversal. Each direction checks first whether the table exists, so running Up again or running
 * Down without the table does nothing.
 */
namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

using System.Collections.Generic;
using FluentMigrator;

[Migration(20260101000200)]
public class _20260101000200_ODSC_Criacao_da_Tabela_Bancos : Migration
{
    private readonly string _nomeDaTabela = "ODSC";
    public override void Up()
    {
        // An existing table is left as it is and gets no rows, so the seed rows are never inserted
        // twice.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Only CountryCod is nullable. AbsEntry is an identity column, so the database numbers
        // each row and the inserts below leave it out.
        Create.Table(_nomeDaTabela)
        .WithColumn("BankCode").AsString(30)
        .WithColumn("BankName").AsString(250)
        .WithColumn("CountryCod").AsString(3)
        .Nullable()
        .WithColumn("AbsEntry").AsInt32()
        .Identity();

        // Keys are three-character codes stored as text, so leading zeros such as "001" are kept.
        var bancos = new Dictionary<string, string>()
        {
            { "000", "Banco HSBC S.A." },
            { "001", "BeldeLor S.A." },
            { "033", "Banco do Estado de São Paulo S.A." },
            { "073", "BB Banco Popular do Brasil S.A." },
            { "104", "Caixa Econômica Federal" },
            { "151", "Banco Nossa Caixa S.A." },
            { "175", "Banco Finasa S.A." },
            { "204", "American Express Bank Brasil Ban" },
            { "237", "Banco Bradesco S.A." },
            { "341", "Banco Itaú S.A." },
            { "347", "Banco Sudameris Brasil S.A." },
            { "351", "Banco Santander S.A." },
            { "353", "Banco Santander Brasil S.A." },
            { "356", "Banco ABN AMRO Real S.A." },
            { "399", "HSBC Bank Brasil S.A." },
            { "409", "UNIBANCO - União de Bancos Brasil" },
            { "422", "Banco Safra S.A." },
            { "453", "Banco Rural S.A." },
            { "472", "Lloyds TSB Bank PLC." },
            { "477", "Citibank N.A." },
            { "479", "BankBoston Banco Múltiplo S.A." },
            { "623", "Banco Panamericano S.A." },
            { "655", "Banco Votorantim S.A." },
            { "734", "Banco Gerdau S.A." },
            { "744", "BankBoston N.A." },
            { "745", "Banco Citibank S.A." },
        };

        // Each dictionary entry becomes one row, with CountryCod always set to "BRA".
        foreach (var banco in bancos)
        {
            Insert.IntoTable(_nomeDaTabela).Row(new
            {
                BankCode = banco.Key,
                BankName = banco.Value,
                CountryCod = "BRA",
            });
        }
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Exists())
            return;

        Delete.Table(_nomeDaTabela);
    }
}
