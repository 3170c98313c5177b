/*
 * Registers a FluentMigrator migration that creates fifteen tables with one identical six-column
 * layout, so each table named by a field below gets the same structure. Up passes each name field
 * to ExecutaACriacaoDaTabela in a fixed order, and Down passes the same names, in the same order,
 * to ExecutaARemocaoDaTabela. Both helpers check the schema before acting, so a table that already
 * exists is not created again and one that is already gone is not dropped again. To add or remove
 * a table, change its field together with the matching call in both Up and Down.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101002300)]
public class _20260101002300_Criacao_de_Tabela_Padrao : Migration
{
    /// <summary>
    /// Each field holds the exact table name used both to create and to drop that table, so Up and
    /// Down always refer to the same fifteen names.
    /// </summary>
    private readonly string NomeDaTabelaOINV = "OINV"; 
    private readonly string NomeDaTabelaORIN = "ORIN"; 
    private readonly string NomeDaTabelaODLN = "ODLN"; 
    private readonly string NomeDaTabelaORDN = "ORDN"; 
    private readonly string NomeDaTabelaOPDN = "OPDN"; 
    private readonly string NomeDaTabelaORPD = "ORPD"; 
    private readonly string NomeDaTabelaODPI = "ODPI"; 
    private readonly string NomeDaTabelaOCSI = "OCSI"; 
    private readonly string NomeDaTabelaOCPI = "OCPI"; 
    private readonly string NomeDaTabelaOCSV = "OCSV"; 
    private readonly string NomeDaTabelaOCPV = "OCPV"; 
    private readonly string NomeDaTabelaODRF = "ODRF"; 
    private readonly string NomeDaTabelaORDR = "ORDR"; 
    private readonly string NomeDaTabelaOIGN = "OIGN"; 
    private readonly string NomeDaTabelaOIGE = "OIGE"; 

    public override void Up()
    {
        ExecutaACriacaoDaTabela(NomeDaTabelaOINV);
        ExecutaACriacaoDaTabela(NomeDaTabelaORIN);
        ExecutaACriacaoDaTabela(NomeDaTabelaODLN);
        ExecutaACriacaoDaTabela(NomeDaTabelaORDN);
        ExecutaACriacaoDaTabela(NomeDaTabelaOPDN);
        ExecutaACriacaoDaTabela(NomeDaTabelaORPD);
        ExecutaACriacaoDaTabela(NomeDaTabelaODPI);
        ExecutaACriacaoDaTabela(NomeDaTabelaOCSI);
        ExecutaACriacaoDaTabela(NomeDaTabelaOCPI);
        ExecutaACriacaoDaTabela(NomeDaTabelaOCSV);
        ExecutaACriacaoDaTabela(NomeDaTabelaOCPV);
        ExecutaACriacaoDaTabela(NomeDaTabelaODRF);
        ExecutaACriacaoDaTabela(NomeDaTabelaORDR);
        ExecutaACriacaoDaTabela(NomeDaTabelaOIGN);
        ExecutaACriacaoDaTabela(NomeDaTabelaOIGE);
    }

    public override void Down()
    {
        ExecutaARemocaoDaTabela(NomeDaTabelaOINV);
        ExecutaARemocaoDaTabela(NomeDaTabelaORIN);
        ExecutaARemocaoDaTabela(NomeDaTabelaODLN);
        ExecutaARemocaoDaTabela(NomeDaTabelaORDN);
        ExecutaARemocaoDaTabela(NomeDaTabelaOPDN);
        ExecutaARemocaoDaTabela(NomeDaTabelaORPD);
        ExecutaARemocaoDaTabela(NomeDaTabelaODPI);
        ExecutaARemocaoDaTabela(NomeDaTabelaOCSI);
        ExecutaARemocaoDaTabela(NomeDaTabelaOCPI);
        ExecutaARemocaoDaTabela(NomeDaTabelaOCSV);
        ExecutaARemocaoDaTabela(NomeDaTabelaOCPV);
        ExecutaARemocaoDaTabela(NomeDaTabelaODRF);
        ExecutaARemocaoDaTabela(NomeDaTabelaORDR);
        ExecutaARemocaoDaTabela(NomeDaTabelaOIGN);
        ExecutaARemocaoDaTabela(NomeDaTabelaOIGE);
    }

    /// <summary>
    /// Builds one table with the shared layout. ObjType (up to 20 characters), DocEntry, DocNum and
    /// Serial must be filled in, while DocRate and DocCur (up to 10 characters) may be null. No
    /// primary key or unique index is declared, so rows that repeat a DocEntry are accepted.
    /// </summary>
    private void ExecutaACriacaoDaTabela(string nomeDaTabela)
    {
        // If a table with this name already exists, it is kept exactly as it is, even when its
        // columns differ from the layout below.
        if (Schema.Table(nomeDaTabela).Exists())
            return;

        Create.Table(nomeDaTabela)
            .WithColumn("ObjType").AsString(20)
            .WithColumn("DocEntry").AsInt32()
            .WithColumn("DocNum").AsInt32()
            .WithColumn("Serial").AsInt32()
            .WithColumn("DocRate").AsDecimal().Nullable()
            .WithColumn("DocCur").AsString(10).Nullable();
    }

    private void ExecutaARemocaoDaTabela(string nomeDaTabela)
    {
        // Skipping a missing table lets Down run after some of these tables were already dropped,
        // without failing on the first one that is gone.
        if (Schema.Table(nomeDaTabela).Exists() is false)
            return;

        Delete.Table(nomeDaTabela);
    }
}
