/*
 * Builds raw boleto rows for the B1Bank migration tests as dictionaries that map field names to
 * boxed values, so rows can be written out without a mapped entity type. ObterBoletoB1Bank
 * assembles one row from defaulted parameters. ObterBoletosParaTeste calls it three times to
 * produce a fixed set with codes 201, 202 and 203. Each call builds new instances, so a caller may
 * change the list or a returned dictionary without affecting later calls.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

/// <summary>
/// Holds no state, and every member is a pure factory, so tests can call them in any order.
/// </summary>
public static class DadosDeBoletoB1BankParaTeste
{
    /// <summary>
    /// Returns one boleto row, and only codigo is required. The status flags are Y/N strings. Every
    /// flag defaults to N except gerado, which defaults to Y, so a call with just a code yields a
    /// row with only that flag on. The three dates are nullable because a DateTime parameter
    /// default must be a compile-time constant. A null date is replaced by a fixed date when the
    /// dictionary is built.
    /// </summary>
    public static Dictionary<string, object> ObterBoletoB1Bank(
        int codigo,
        string gerado = "Y",
        string enviado = "N",
        string confirmado = "N",
        string liquidado = "N",
        string rejeitado = "N",
        string cancelado = "N",
        string baixaManual = "N",
        string liquidacaoCartorio = "N",
        string descontado = "N",
        string nossoNumero = "10001",
        string numeroControle = "CTRL-201",
        string tipoDocumento = "13",
        int documentoId = 501,
        string serialNf = "NF-501",
        string parceiroCodigo = "C0001",
        string parceiroNome = "Cliente Um",
        string codCarteira = "CARTEIRA-1",
        int filialId = 1,
        DateTime? dataVencimento = null,
        DateTime? dataLancamento = null,
        int parcelaId = 1,
        decimal valorParcela = 150.50m,
        decimal valorDesconto = 5m,
        decimal impostoRetido = 2m,
        decimal valorTotal = 152.50m,
        string linhaDigitavel = "00190000001",
        string observacao = "Boleto para migrar",
        int contaReceberId = 701,
        string agrupado = "N",
        DateTime? dataGeracao = null,
        string especieCod = "DM",
        string especie = "Duplicata mercantil"
    )
    {
        // Each key names a field of the row and takes one parameter. Keys such as U_IdEmp and
        // U_Demo receive numeroControle and observacao, so renaming a parameter does not rename
        // its key. Values keep the type they were passed with: documentoId, filialId, parcelaId
        // and contaReceberId stay int, amounts stay decimal and dates stay DateTime.
        return new Dictionary<string, object>
        {
            ["Code"] = codigo,
            ["U_Gerado"] = gerado,
            ["U_Enviado"] = enviado,
            ["U_Confirm"] = confirmado,
            ["U_Liquida"] = liquidado,
            ["U_Rejeit"] = rejeitado,
            ["U_Cancelad"] = cancelado,
            ["U_BaiManu"] = baixaManual,
            ["U_LiqCartor"] = liquidacaoCartorio,
            ["U_DescDupl"] = descontado,
            ["U_NossoNum"] = nossoNumero,
            ["U_IdEmp"] = numeroControle,
            ["U_ObjType"] = tipoDocumento,
            ["U_DocEntry"] = documentoId,
            ["U_NumNf"] = serialNf,
            ["U_CardCode"] = parceiroCodigo,
            ["U_CardName"] = parceiroNome,
            ["U_CodCart"] = codCarteira,
            ["U_BPLID"] = filialId,
            ["U_DtVenc"] = dataVencimento ?? new DateTime(2026, 8, 20),
            ["U_DtLanc"] = dataLancamento ?? new DateTime(2026, 8, 1),
            ["U_Parcela"] = parcelaId,
            ["U_Valor"] = valorParcela,
            ["U_VlDesc"] = valorDesconto,
            ["U_VlImp"] = impostoRetido,
            ["U_VlBruto"] = valorTotal,
            ["U_LinhaDig"] = linhaDigitavel,
            ["U_Demo"] = observacao,
            ["U_CrEntry"] = contaReceberId,
            ["U_Agrup"] = agrupado,
            ["U_DtGer"] = dataGeracao ?? new DateTime(2026, 8, 2),
            ["U_EspecCod"] = especieCod,
            ["U_Especie"] = especie
        };
    }

    /// <summary>
    /// Returns three rows that differ in code, document, partner, wallet, branch, dates and
    /// amounts. Row 201 passes the same values as the parameter defaults, so it equals
    /// ObterBoletoB1Bank(201). Row 202 is the only one with enviado set to Y, and row 203 is the
    /// only one using installment 2. The expression-bodied member evaluates its collection
    /// expression on every access, so each call returns a fresh list.
    /// </summary>
    public static List<Dictionary<string, object>> ObterBoletosParaTeste() =>
    [
        ObterBoletoB1Bank(
            codigo: 201,
            confirmado: "N",
            liquidado: "N",
            baixaManual: "N",
            nossoNumero: "10001",
            numeroControle: "CTRL-201",
            tipoDocumento: "13",
            documentoId: 501,
            serialNf: "NF-501",
            parceiroCodigo: "C0001",
            parceiroNome: "Cliente Um",
            codCarteira: "CARTEIRA-1",
            filialId: 1,
            dataVencimento: new DateTime(2026, 8, 20),
            dataLancamento: new DateTime(2026, 8, 1),
            parcelaId: 1,
            valorParcela: 150.50m,
            valorDesconto: 5m,
            impostoRetido: 2m,
            valorTotal: 152.50m,
            linhaDigitavel: "00190000001",
            observacao: "Boleto para migrar",
            contaReceberId: 701,
            agrupado: "N",
            dataGeracao: new DateTime(2026, 8, 2),
            especieCod: "DM",
            especie: "Duplicata mercantil"
        ),
        ObterBoletoB1Bank(
            codigo: 202,
            enviado: "Y",
            confirmado: "N",
            liquidado: "N",
            baixaManual: "N",
            descontado: "N",
            nossoNumero: "10002",
            numeroControle: "CTRL-202",
            tipoDocumento: "13",
            documentoId: 502,
            serialNf: "NF-502",
            parceiroCodigo: "C0002",
            parceiroNome: "Cliente Dois",
            codCarteira: "CARTEIRA-2",
            filialId: 2,
            dataVencimento: new DateTime(2026, 9, 10),
            dataLancamento: new DateTime(2026, 8, 3),
            parcelaId: 1,
            valorParcela: 300m,
            valorDesconto: 0m,
            impostoRetido: 0m,
            valorTotal: 300m,
            linhaDigitavel: "00190000002",
            observacao: "Boleto já migrado",
            contaReceberId: 702,
            agrupado: "N",
            dataGeracao: new DateTime(2026, 8, 4),
            especieCod: "DM",
            especie: "Duplicata mercantil"
        ),
        ObterBoletoB1Bank(
            codigo: 203,
            gerado: "Y",
            enviado: "N",
            confirmado: "N",
            liquidado: "N",
            baixaManual: "N",
            liquidacaoCartorio: "N",
            descontado: "N",
            nossoNumero: "10003",
            numeroControle: "CTRL-203",
            tipoDocumento: "13",
            documentoId: 503,
            serialNf: "NF-503",
            parceiroCodigo: "C0003",
            parceiroNome: "Cliente Três",
            codCarteira: "CARTEIRA-1",
            filialId: 1,
            dataVencimento: new DateTime(2026, 9, 20),
            dataLancamento: new DateTime(2026, 8, 5),
            parcelaId: 2,
            valorParcela: 450m,
            valorDesconto: 10m,
            impostoRetido: 0m,
            valorTotal: 450m,
            linhaDigitavel: "00190000003",
            observacao: "Segundo boleto para migrar",
            contaReceberId: 703,
            agrupado: "N",
            dataGeracao: new DateTime(2026, 8, 6),
            especieCod: "DM",
            especie: "Duplicata mercantil"
        )
    ];
}
