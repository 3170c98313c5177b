using FluentMigrator;
using FluentMigrator.Builders.Create.Table;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// Version 68 sets the order in which this migration runs relative to the others in the test
/// database setup.
/// </summary>
[Migration(68)]
public class _068_Criacao_Das_Tabelas_De_Linha_E_Endereco_Dos_Documentos : Migration
{
    /// <summary>
    /// The suffixes are appended, not added as numbers, so "12" yields names such as "DPO12".
    /// </summary>
    private const string SufixoDaTabelaDeLinha = "1";
    private const string SufixoDaTabelaDeEndereco = "12";

    public override void Up()
    {
        CriarTabelaDeLinhaEEndereco("PCH");
        CriarTabelaDeLinhaEEndereco("DPO");
        CriarTabelaDeLinhaEEndereco("RPC");
    }

    /// <summary>
    /// The prefix combined with the two suffixes gives the table names, e.g. "PCH" gives "PCH1" for
    /// lines and "PCH12" for addresses.
    /// </summary>
    private void CriarTabelaDeLinhaEEndereco(string sufixoDoDocumento)
    {
        CriarTabelaDeLinha(sufixoDoDocumento + SufixoDaTabelaDeLinha);
        CriarTabelaDeEndereco(sufixoDoDocumento + SufixoDaTabelaDeEndereco);
    }

    /// <summary>
    /// DocEntry and LineNum together form a composite primary key, so the same line number can
    /// repeat across documents but not within one.
    /// </summary>
    private void CriarTabelaDeLinha(string nomeDaTabela)
    {
        // The existence check means an existing table of this name is kept unchanged, even if its
        // columns differ from the ones defined below.
        if (Schema.Table(nomeDaTabela).Exists())
            return;

        Create.Table(nomeDaTabela)
            // Chave 1: DocEntry
            .WithColumn("DocEntry").AsInt32().PrimaryKey()
            // Chave 2: LineNum
            .WithColumn("LineNum").AsInt32().PrimaryKey()
            // 3. ObjectType
            .WithColumn("ObjType").AsInt32().Nullable()
            // LineStatus
            .WithColumn("LineStatus").AsString(1).Nullable()
            // 5. ItemCode
            .WithColumn("ItemCode").AsString(50).Nullable()
            // 6. Nome do Produto
            .WithColumn("Dscription").AsString(100).Nullable()
            // 7. Moeda
            .WithColumn("Currency").AsString(3).Nullable()
            // 8. Quantidade
            .WithColumn("Quantity").AsDecimal(19, 6).Nullable()
            // 9. Preço Unitário
            .WithColumn("Price").AsDecimal(19, 6).Nullable()
            // 10. Preço Total
            .WithColumn("LineTotal").AsDecimal(19, 6).Nullable();
    }

    /// <summary>
    /// Creates the address table for one document. It only creates it if it is missing, so running
    /// Up again leaves an existing table and its columns as they are.
    /// </summary>
    private void CriarTabelaDeEndereco(string nomeDaTabela)
    {
        if (Schema.Table(nomeDaTabela).Exists())
            return;

        Create.Table(nomeDaTabela)
            // Chave 1: DocEntry
            .WithColumn("DocEntry").AsInt32().PrimaryKey()
            // 3. ObjectType
            .WithColumn("ObjectType").AsInt32().Nullable()
            // 4. Endereço
            .WithColumn("TaxId0").AsString(50).Nullable()
            // CGC
            .WithColumn("TaxId4").AsString(50).Nullable()
            // 8. Municipio
            .WithColumn("County").AsString(50).Nullable()


            #region Endereco Entrega

            // TIPO DE ENDEREÇO DO COMPRADOR (S = Ship To / B = Bill To)
            .WithColumn("AddrTypeS").AsString(100).Nullable()
            // RUA DO COMPRADOR
            .WithColumn("StreetS").AsString(100).Nullable()
            // NÚMERO DO ENDEREÇO DO COMPRADOR
            .WithColumn("StreetNoS").AsString(100).Nullable()
            // BAIRRO DO COMPRADOR
            .WithColumn("BlockS").AsString(100).Nullable()
            // COMPLEMENTO DO COMPRADOR
            .WithColumn("BuildingS").AsString(254).Nullable()
            // CIDADE DO COMPRADOR
            .WithColumn("CityS").AsString(100).Nullable()
            // CEP DO COMPRADOR
            .WithColumn("ZipCodeS").AsString(20).Nullable()
            // ESTADO DO COMPRADOR
            .WithColumn("StateS").AsString(3).Nullable()
            // PAÍS DO COMPRADOR
            .WithColumn("CountryS").AsString(3).Nullable()


            #endregion


            #region Endereco Cobranca

            // TIPO DE ENDEREÇO DO COMPRADOR (S = Ship To / B = Bill To)
            .WithColumn("AddrTypeB").AsString(100).Nullable()
            // RUA DO COMPRADOR
            .WithColumn("StreetB").AsString(100).Nullable()
            // NÚMERO DO ENDEREÇO DO COMPRADOR
            .WithColumn("StreetNoB").AsString(100).Nullable()
            // BAIRRO DO COMPRADOR
            .WithColumn("BlockB").AsString(100).Nullable()
            // COMPLEMENTO DO COMPRADOR
            .WithColumn("BuildingB").AsString(254).Nullable()
            // MUNICIPIO DO COMPRADOR
            .WithColumn("CountyB").AsString(50).Nullable()
            // CIDADE DO COMPRADOR
            .WithColumn("CityB").AsString(100).Nullable()
            // CEP DO COMPRADOR
            .WithColumn("ZipCodeB").AsString(20).Nullable()
            // ESTADO DO COMPRADOR
            .WithColumn("StateB").AsString(3).Nullable()
            // PAÍS DO COMPRADOR
            .WithColumn("CountryB").AsString(3).Nullable();


            #endregion
    }

    /// <summary>
    /// Removes the same three document prefixes that Up creates, so the two lists must be kept in
    /// step.
    /// </summary>
    public override void Down()
    {
        RemoverTabelaDeLinhaEEndereco("PCH");
        RemoverTabelaDeLinhaEEndereco("DPO");
        RemoverTabelaDeLinhaEEndereco("RPC");
    }

    /// <summary>
    /// Drops both tables with no existence check, unlike creation. The drop runs even for tables
    /// that Up found already present and did not create.
    /// </summary>
    private void RemoverTabelaDeLinhaEEndereco(string sufixoDoDocumento)
    {
        Delete.Table(sufixoDoDocumento + SufixoDaTabelaDeLinha);
        Delete.Table(sufixoDoDocumento + SufixoDaTabelaDeEndereco);
    }
}
