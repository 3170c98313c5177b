/*
 * Supplies cheque custody test data in two forms: six methods return rows as lists of string-keyed
 * dictionaries, and six factories each build one domain entity from optional arguments. The row
 * methods cover custodies, outgoing batches, batch-to-file links, batch-to-cheque links, return
 * files and return occurrences. In the rows, enum statuses are stored as their int values, while
 * the factories assign the enums directly. Nothing is cached or shared between calls. Every call
 * allocates new lists, dictionaries and entities, so a caller can change what it receives without
 * affecting later calls. Contract 30, the default in three factories, appears in no row.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;

using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;

public static class DadosDeCustodiaDeChequeParaTeste
{
    /// <summary>
    /// Returns three custody rows for cheque codes 101, 102 and 103. Their keys follow the
    /// properties set by ObterCustodia, except that the status goes under StatusId. The rows also
    /// carry keys that the factory never assigns: DataCredito, DataDeposito, DataRecibo,
    /// EhPreDatado, DepositoId, RemessaId, LancamentoCustodiaId, LancamentoCompensacaoId and
    /// LancamentoEstrono.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterCustodias()
    {
        // The rows differ in these fields: status is Recebido, then EmRemessa twice; contract is
        // 10, 10, 20; partner is C0001, C0002, C0001; branch is 1, 1, 2. RemessaId is 0 for the
        // received cheque and 1 for both cheques in a batch. As in every list in these files, the
        // capacity given equals the number of elements, so the list never regrows while the
        // initializer fills it.
        return new List<Dictionary<string, object?>>(3)
        {
            new()
            {
                // Within a row, the dates step from DataCheque: DataRecibo and DataRemessa equal
                // it, DataCredito is one day later and DataDeposito two days later. The whole set
                // moves forward one day per row, so row 1 spans the 10th to the 12th and row 3
                // spans the 12th to the 14th. CotasAReceberId repeats CodigoCheque, and every
                // ValorCheque is 100m.
                ["CodigoCheque"] = 101,
                ["NumeroCheque"] = 1001,
                ["PaisBanco"] = "BR",
                ["NumeroBanco"] = "001",
                ["Agencia"] = "1234",
                ["Conta"] = "12345-6",
                ["ContaContabil"] = "1.1.1",
                ["StatusId"] = (int)CustodiaDeChequeStatusEnum.Recebido,
                ["ContratoId"] = 10,
                ["DataCheque"] = new DateTime(2026, 8, 10),
                ["DataCredito"] = new DateTime(2026, 8, 11),
                ["DataDeposito"] = new DateTime(2026, 8, 12),
                ["Detalhes"] = "Teste",
                ["CodigoParceiro"] = "C0001",
                ["NomeParceiro"] = "Parceiro teste",
                ["DataRecibo"] = new DateTime(2026, 8, 10),
                ["CotasAReceberId"] = 101,
                ["ValorCheque"] = 100m,
                ["EhPreDatado"] = false,
                ["DepositoId"] = 0,
                ["Moeda"] = "R$",
                ["RemessaId"] = 0,
                ["FilialId"] = 1,
                ["DataRemessa"] = new DateTime(2026, 8, 10),
                ["AgenciaEntrega"] = "1234",
                ["LancamentoCustodiaId"] = 0,
                ["LancamentoCompensacaoId"] = 0,
                ["CodigoDeBarra"] = "CB1001",
                ["AgenciaContrato"] = "1234",
                ["ContaContrato"] = "99999-9",
                ["LancamentoEstrono"] = 0
            },
            new()
            {
                ["CodigoCheque"] = 102,
                ["NumeroCheque"] = 1002,
                ["PaisBanco"] = "BR",
                ["NumeroBanco"] = "001",
                ["Agencia"] = "1234",
                ["Conta"] = "12345-6",
                ["ContaContabil"] = "1.1.1",
                ["StatusId"] = (int)CustodiaDeChequeStatusEnum.EmRemessa,
                ["ContratoId"] = 10,
                ["DataCheque"] = new DateTime(2026, 8, 11),
                ["DataCredito"] = new DateTime(2026, 8, 12),
                ["DataDeposito"] = new DateTime(2026, 8, 13),
                ["Detalhes"] = "Teste",
                ["CodigoParceiro"] = "C0002",
                ["NomeParceiro"] = "Parceiro teste",
                ["DataRecibo"] = new DateTime(2026, 8, 11),
                ["CotasAReceberId"] = 102,
                ["ValorCheque"] = 100m,
                ["EhPreDatado"] = false,
                ["DepositoId"] = 0,
                ["Moeda"] = "R$",
                ["RemessaId"] = 1,
                ["FilialId"] = 1,
                ["DataRemessa"] = new DateTime(2026, 8, 11),
                ["AgenciaEntrega"] = "1234",
                ["LancamentoCustodiaId"] = 0,
                ["LancamentoCompensacaoId"] = 0,
                ["CodigoDeBarra"] = "CB1002",
                ["AgenciaContrato"] = "1234",
                ["ContaContrato"] = "99999-9",
                ["LancamentoEstrono"] = 0
            },
            new()
            {
                ["CodigoCheque"] = 103,
                ["NumeroCheque"] = 1003,
                ["PaisBanco"] = "BR",
                ["NumeroBanco"] = "001",
                ["Agencia"] = "1234",
                ["Conta"] = "12345-6",
                ["ContaContabil"] = "1.1.1",
                ["StatusId"] = (int)CustodiaDeChequeStatusEnum.EmRemessa,
                ["ContratoId"] = 20,
                ["DataCheque"] = new DateTime(2026, 8, 12),
                ["DataCredito"] = new DateTime(2026, 8, 13),
                ["DataDeposito"] = new DateTime(2026, 8, 14),
                ["Detalhes"] = "Teste",
                ["CodigoParceiro"] = "C0001",
                ["NomeParceiro"] = "Parceiro teste",
                ["DataRecibo"] = new DateTime(2026, 8, 12),
                ["CotasAReceberId"] = 103,
                ["ValorCheque"] = 100m,
                ["EhPreDatado"] = false,
                ["DepositoId"] = 0,
                ["Moeda"] = "R$",
                ["RemessaId"] = 1,
                ["FilialId"] = 2,
                ["DataRemessa"] = new DateTime(2026, 8, 12),
                ["AgenciaEntrega"] = "1234",
                ["LancamentoCustodiaId"] = 0,
                ["LancamentoCompensacaoId"] = 0,
                ["CodigoDeBarra"] = "CB1003",
                ["AgenciaContrato"] = "1234",
                ["ContaContrato"] = "99999-9",
                ["LancamentoEstrono"] = 0
            }
        };
    }

    /// <summary>
    /// Three outgoing batch rows. Contract 10 has sequences 1 and 2 and contract 20 restarts at 1,
    /// so the same SequenciaRemessa value occurs under two contracts. The first row is
    /// EmAberto and the other two are Processada.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterRemessas()
    {
        // Status holds the int of CustodiaDeChequeRemessaStatusEnum under the key Status, whereas
        // ObterRemessa assigns the enum to the StatusEnum property.
        return new List<Dictionary<string, object?>>(3)
        {
            new()
            {
                // Data includes a time of day (9:00, 14:00 and 9:00), unlike the date-only values
                // elsewhere in the file. The contract 20 row is the only one here with
                // AgenciaEntrega 5678; every other row and factory default uses 1234.
                ["Descricao"] = "custodia-001.rem",
                ["Data"] = new DateTime(2026, 8, 10, 9, 0, 0),
                ["ContratoId"] = 10,
                ["Status"] = (int)CustodiaDeChequeRemessaStatusEnum.EmAberto,
                ["Usuario"] = "manager",
                ["SequenciaRemessa"] = 1,
                ["AgenciaEntrega"] = "1234"
            },
            new()
            {
                ["Descricao"] = "custodia-002.rem",
                ["Data"] = new DateTime(2026, 8, 11, 14, 0, 0),
                ["ContratoId"] = 10,
                ["Status"] = (int)CustodiaDeChequeRemessaStatusEnum.Processada,
                ["Usuario"] = "manager",
                ["SequenciaRemessa"] = 2,
                ["AgenciaEntrega"] = "1234"
            },
            new()
            {
                ["Descricao"] = "custodia-003.rem",
                ["Data"] = new DateTime(2026, 8, 12, 9, 0, 0),
                ["ContratoId"] = 20,
                ["Status"] = (int)CustodiaDeChequeRemessaStatusEnum.Processada,
                ["Usuario"] = "manager",
                ["SequenciaRemessa"] = 1,
                ["AgenciaEntrega"] = "5678"
            }
        };
    }

    /// <summary>
    /// Two batch-to-file links, 71 to 81 and 72 to 82.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterArquivosDeRemessa()
    {
        return new List<Dictionary<string, object?>>(2)
        {
            new() { ["RemessaId"] = 71, ["ArquivoId"] = 81 },
            new() { ["RemessaId"] = 72, ["ArquivoId"] = 82 }
        };
    }

    /// <summary>
    /// A single link that places custody code 1 in batch 1.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterChequesDaRemessa()
    {
        return new List<Dictionary<string, object?>>(1)
        {
            new() { ["RemessaId"] = 1, ["CodigoCustodiaCheque"] = 1 }
        };
    }

    /// <summary>
    /// Three return-file rows, one for each status: EmAberto, Validado and
    /// Processado. The first two belong to contract 10 and the third to contract 20.
    /// ErroProcessamento is false in all of them.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterRetornos()
    {
        // In every row, DataArquivo equals DataArquivoRetorno, and both advance one day per row.
        // The cast stores the return status as an int.
        return new List<Dictionary<string, object?>>(3)
        {
            new()
            {
                ["Status"] = (int)CustodiaDeChequeRetornoStatusEnum.EmAberto,
                ["ContratoId"] = 10,
                ["Descricao"] = "custodia-001.ret",
                ["DataArquivo"] = new DateTime(2026, 8, 10),
                ["DataArquivoRetorno"] = new DateTime(2026, 8, 10),
                ["ErroProcessamento"] = false,
                ["UsuarioProcesso"] = "manager"
            },
            new()
            {
                ["Status"] = (int)CustodiaDeChequeRetornoStatusEnum.Validado,
                ["ContratoId"] = 10,
                ["Descricao"] = "custodia-002.ret",
                ["DataArquivo"] = new DateTime(2026, 8, 11),
                ["DataArquivoRetorno"] = new DateTime(2026, 8, 11),
                ["ErroProcessamento"] = false,
                ["UsuarioProcesso"] = "manager"
            },
            new()
            {
                ["Status"] = (int)CustodiaDeChequeRetornoStatusEnum.Processado,
                ["ContratoId"] = 20,
                ["Descricao"] = "custodia-003.ret",
                ["DataArquivo"] = new DateTime(2026, 8, 12),
                ["DataArquivoRetorno"] = new DateTime(2026, 8, 12),
                ["ErroProcessamento"] = false,
                ["UsuarioProcesso"] = "manager"
            }
        };
    }

    /// <summary>
    /// Three occurrence rows: return 1 has codes 01 and 02, and return 2 has code 03. Status uses
    /// the custody cheque enum, not the return enum, and is Recebido in all three. The rows differ
    /// only in code, description, name, RetornoId and cheque number, which ChequeId, NumeroDoCheque
    /// and CodigoCheque all repeat as 1001, 1002 or 1003.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterOcorrenciasDeRetorno()
    {
        return new List<Dictionary<string, object?>>(3)
        {
            new()
            {
                // Each row has ValorJuros 1m on a ValorCheque of 100m, with ValorIof and
                // ValorOutrasTaxas at 0m. Processado starts false and DepositoId 0. DataCheque is
                // one day before DataOcorrencia and DataCredito one day after it.
                ["Status"] = (int)CustodiaDeChequeStatusEnum.Recebido,
                ["OcorrenciaCodigo"] = "01",
                ["DataOcorrencia"] = new DateTime(2026, 8, 10),
                ["DataCheque"] = new DateTime(2026, 8, 9),
                ["DataCredito"] = new DateTime(2026, 8, 11),
                ["EhPreDatado"] = false,
                ["Banco"] = "001",
                ["Agencia"] = "1234",
                ["ContaBancaria"] = "12345-6",
                ["ChequeId"] = 1001,
                ["NumeroDoCheque"] = 1001,
                ["CodigoCheque"] = 1001,
                ["ValorCheque"] = 100m,
                ["ValorJuros"] = 1m,
                ["ValorIof"] = 0m,
                ["ValorOutrasTaxas"] = 0m,
                ["Identificado"] = true,
                ["ParceiroCodigo"] = "C0001",
                ["ParceiroNome"] = "Parceiro teste",
                ["Processado"] = false,
                ["OcorrenciaDescricao"] = "Entrada confirmada",
                ["OcorrenciaNome"] = "Entrada confirmada",
                ["LogDoProcessamento"] = "",
                ["DepositoId"] = 0,
                ["RetornoId"] = 1
            },
            new()
            {
                ["Status"] = (int)CustodiaDeChequeStatusEnum.Recebido,
                ["OcorrenciaCodigo"] = "02",
                ["DataOcorrencia"] = new DateTime(2026, 8, 10),
                ["DataCheque"] = new DateTime(2026, 8, 9),
                ["DataCredito"] = new DateTime(2026, 8, 11),
                ["EhPreDatado"] = false,
                ["Banco"] = "001",
                ["Agencia"] = "1234",
                ["ContaBancaria"] = "12345-6",
                ["ChequeId"] = 1002,
                ["NumeroDoCheque"] = 1002,
                ["CodigoCheque"] = 1002,
                ["ValorCheque"] = 100m,
                ["ValorJuros"] = 1m,
                ["ValorIof"] = 0m,
                ["ValorOutrasTaxas"] = 0m,
                ["Identificado"] = true,
                ["ParceiroCodigo"] = "C0001",
                ["ParceiroNome"] = "Parceiro teste",
                ["Processado"] = false,
                ["OcorrenciaDescricao"] = "Cheque rejeitado",
                ["OcorrenciaNome"] = "Cheque rejeitado",
                ["LogDoProcessamento"] = "",
                ["DepositoId"] = 0,
                ["RetornoId"] = 1
            },
            new()
            {
                ["Status"] = (int)CustodiaDeChequeStatusEnum.Recebido,
                ["OcorrenciaCodigo"] = "03",
                ["DataOcorrencia"] = new DateTime(2026, 8, 10),
                ["DataCheque"] = new DateTime(2026, 8, 9),
                ["DataCredito"] = new DateTime(2026, 8, 11),
                ["EhPreDatado"] = false,
                ["Banco"] = "001",
                ["Agencia"] = "1234",
                ["ContaBancaria"] = "12345-6",
                ["ChequeId"] = 1003,
                ["NumeroDoCheque"] = 1003,
                ["CodigoCheque"] = 1003,
                ["ValorCheque"] = 100m,
                ["ValorJuros"] = 1m,
                ["ValorIof"] = 0m,
                ["ValorOutrasTaxas"] = 0m,
                ["Identificado"] = true,
                ["ParceiroCodigo"] = "C0001",
                ["ParceiroNome"] = "Parceiro teste",
                ["Processado"] = false,
                ["OcorrenciaDescricao"] = "Cheque compensado",
                ["OcorrenciaNome"] = "Cheque compensado",
                ["LogDoProcessamento"] = "",
                ["DepositoId"] = 0,
                ["RetornoId"] = 2
            }
        };
    }

    /// <summary>
    /// Builds one CustodiaDeCheque in which every argument is optional. The default cheque 200,
    /// under contract 30 with partner C0030, matches no row of ObterCustodias. The int literal 250
    /// converts implicitly to the decimal valorCheque. Properties absent from the initializer below
    /// keep whatever value CustodiaDeCheque gives them.
    /// </summary>
    public static CustodiaDeCheque ObterCustodia(
        int codigoCheque = 200,
        int numeroCheque = 2000,
        string paisBanco = "BR",
        string numeroBanco = "001",
        string agencia = "1234",
        string conta = "12345-6",
        string contaContabil = "1.1.1",
        CustodiaDeChequeStatusEnum status = CustodiaDeChequeStatusEnum.Recebido,
        int contratoId = 30,
        DateTime? dataCheque = null,
        string detalhes = "Nova",
        string codigoParceiro = "C0030",
        string nomeParceiro = "Parceiro",
        int cotasAReceberId = 200,
        decimal valorCheque = 250,
        string moeda = "R$",
        int filialId = 1,
        DateTime? dataRemessa = null,
        string agenciaEntrega = "1234",
        string codigoDeBarra = "CB2000",
        string agenciaContrato = "1234",
        string contaContrato = "99999-9")
    {
        // A null dataCheque or dataRemessa becomes the 14th, two days after the latest DataCheque
        // in the rows. DateTime has no constant form for a parameter default, so these parameters
        // are nullable and are resolved here.
        return new CustodiaDeCheque
        {
            CodigoCheque = codigoCheque,
            NumeroCheque = numeroCheque,
            PaisBanco = paisBanco,
            NumeroBanco = numeroBanco,
            Agencia = agencia,
            Conta = conta,
            ContaContabil = contaContabil,
            Status = status,
            ContratoId = contratoId,
            DataCheque = dataCheque ?? new DateTime(2026, 8, 14),
            Detalhes = detalhes,
            CodigoParceiro = codigoParceiro,
            NomeParceiro = nomeParceiro,
            CotasAReceberId = cotasAReceberId,
            ValorCheque = valorCheque,
            Moeda = moeda,
            FilialId = filialId,
            DataRemessa = dataRemessa ?? new DateTime(2026, 8, 14),
            AgenciaEntrega = agenciaEntrega,
            CodigoDeBarra = codigoDeBarra,
            AgenciaContrato = agenciaContrato,
            ContaContrato = contaContrato
        };
    }

    /// <summary>
    /// Builds an EmAberto batch with sequence 1 for contract 30. Because contract 30 has no row in
    /// ObterRemessas, the default contract-and-sequence pair does not repeat any row.
    /// </summary>
    public static CustodiaDeChequeRemessa ObterRemessa(
        string descricao = "nova.rem",
        DateTime? data = null,
        int contratoId = 30,
        CustodiaDeChequeRemessaStatusEnum status = CustodiaDeChequeRemessaStatusEnum.EmAberto,
        string usuario = "manager",
        int sequenciaRemessa = 1,
        string agenciaEntrega = "1234")
    {
        // The status goes to StatusEnum, and a null data becomes the same fixed 14th that the
        // other factories use.
        return new CustodiaDeChequeRemessa
        {
            Descricao = descricao,
            Data = data ?? new DateTime(2026, 8, 14),
            ContratoId = contratoId,
            StatusEnum = status,
            Usuario = usuario,
            SequenciaRemessa = sequenciaRemessa,
            AgenciaEntrega = agenciaEntrega
        };
    }

    /// <summary>
    /// With no arguments this returns the same pair as the first row of ObterArquivosDeRemessa, 71
    /// and 81; other ids are needed to get a pair that is not in the rows.
    /// </summary>
    public static CustodiaDeChequeRemessaArquivo ObterRemessaArquivo(int remessaId = 71, int arquivoId = 81)
    {
        return new CustodiaDeChequeRemessaArquivo
        {
            RemessaId = remessaId,
            ArquivoId = arquivoId
        };
    }

    /// <summary>
    /// Unlike the other factories, both ids are required, so the caller must choose the batch and
    /// custody code.
    /// </summary>
    public static CustodiaDeChequeRemessaCheque ObterRemessaCheque(int remessaId, int codigoCustodiaCheque)
    {
        return new CustodiaDeChequeRemessaCheque
        {
            RemessaId = remessaId,
            CodigoCustodiaCheque = codigoCustodiaCheque
        };
    }

    /// <summary>
    /// Builds an EmAberto return for contract 30. ErroProcessamento, which every row in
    /// ObterRetornos sets to false, is not assigned here and keeps the type's own value.
    /// </summary>
    public static CustodiaDeChequeRetorno ObterRetorno(
        CustodiaDeChequeRetornoStatusEnum status = CustodiaDeChequeRetornoStatusEnum.EmAberto,
        int contratoId = 30,
        string descricao = "novo.ret",
        DateTime? dataArquivo = null,
        DateTime? dataArquivoRetorno = null,
        string usuarioProcesso = "manager")
    {
        // The two file dates fall back independently, so passing only dataArquivo leaves
        // DataArquivoRetorno at the fixed default.
        return new CustodiaDeChequeRetorno
        {
            StatusEnum = status,
            ContratoId = contratoId,
            Descricao = descricao,
            DataArquivo = dataArquivo ?? new DateTime(2026, 8, 14),
            DataArquivoRetorno = dataArquivoRetorno ?? new DateTime(2026, 8, 14),
            UsuarioProcesso = usuarioProcesso
        };
    }

    /// <summary>
    /// Builds one occurrence for return 9 with code 09; cheque 2001 is the default for ChequeId,
    /// NumeroDoCheque and CodigoCheque. These are three separate parameters and can be given
    /// different values. Status defaults to Recebido from the custody cheque enum.
    /// </summary>
    public static CustodiaDeChequeRetornoOcorrencia ObterOcorrenciaDeRetorno(
        int retornoId = 9,
        CustodiaDeChequeStatusEnum status = CustodiaDeChequeStatusEnum.Recebido,
        string ocorrenciaCodigo = "09",
        DateTime? dataOcorrencia = null,
        string banco = "001",
        string agencia = "1234",
        string contaBancaria = "12345-6",
        int chequeId = 2001,
        int numeroDoCheque = 2001,
        int codigoCheque = 2001,
        decimal valorCheque = 100,
        bool identificado = true,
        string parceiroCodigo = "C0009",
        string parceiroNome = "Parceiro",
        string ocorrenciaDescricao = "Incluída",
        string ocorrenciaNome = "Incluída",
        string logDoProcessamento = "")
    {
        // DataOcorrencia is the only date with a fallback. DataCheque, DataCredito, EhPreDatado,
        // ValorJuros, ValorIof, ValorOutrasTaxas, Processado and DepositoId appear in the rows but
        // are not set here.
        return new CustodiaDeChequeRetornoOcorrencia
        {
            RetornoId = retornoId,
            StatusEnum = status,
            OcorrenciaCodigo = ocorrenciaCodigo,
            DataOcorrencia = dataOcorrencia ?? new DateTime(2026, 8, 14),
            Banco = banco,
            Agencia = agencia,
            ContaBancaria = contaBancaria,
            ChequeId = chequeId,
            NumeroDoCheque = numeroDoCheque,
            CodigoCheque = codigoCheque,
            ValorCheque = valorCheque,
            Identificado = identificado,
            ParceiroCodigo = parceiroCodigo,
            ParceiroNome = parceiroNome,
            OcorrenciaDescricao = ocorrenciaDescricao,
            OcorrenciaNome = ocorrenciaNome,
            LogDoProcessamento = logDoProcessamento
        };
    }
}
