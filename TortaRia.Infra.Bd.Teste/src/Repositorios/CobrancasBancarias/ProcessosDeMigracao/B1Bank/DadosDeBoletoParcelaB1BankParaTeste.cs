/*
 * Builds installment rows for B1Bank boletos as field-name dictionaries. ObterParcelasParaTeste
 * returns two rows that repeat the values of boleto rows 201 and 202 in
 * DadosDeBoletoB1BankParaTeste, and there is no row for boleto 203.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

public static class DadosDeBoletoParcelaB1BankParaTeste
{
    /// <summary>
    /// Code carries the boleto id, so a row pairs with the boleto row that has the same Code.
    /// U_ObjType is stored here as an int, while the boleto rows store it as a string.
    /// </summary>
    public static Dictionary<string, object> ObterBoletoParcelaB1Bank(
        int boletoId,
        int documentoId,
        int documentoTipo = 13,
        string serialNf = "NF-501",
        int parcelaId = 1,
        decimal valorParcela = 150.50m,
        int filialId = 1,
        string parceiroCodigo = "C0001",
        string parceiroNome = "Cliente Um"
    ) => new()
    {
        ["Code"]        = boletoId,
        ["U_DocEntry"]  = documentoId,
        ["U_ObjType"]   = documentoTipo,
        ["U_NumNf"]     = serialNf,
        ["U_Parcela"]   = parcelaId,
        ["U_Valor"]     = valorParcela,
        ["U_BPLID"]     = filialId,
        ["U_CardCode"]  = parceiroCodigo,
        ["U_CardName"]  = parceiroNome
    };
    
    public static List<Dictionary<string, object>> ObterParcelasParaTeste() =>
    [
        ObterBoletoParcelaB1Bank(
            boletoId: 201, documentoId: 501, documentoTipo:13, serialNf: "NF-501",
            parcelaId: 1, valorParcela: 150.50m, filialId: 1, parceiroCodigo: "C0001", parceiroNome: "Cliente Um"),
        ObterBoletoParcelaB1Bank(
            boletoId: 202, documentoId: 502, documentoTipo: 13, serialNf: "NF-502",
            parcelaId: 1, valorParcela: 300m, filialId: 2, parceiroCodigo: "C0002", parceiroNome: "Cliente Dois"),
    ];
}
