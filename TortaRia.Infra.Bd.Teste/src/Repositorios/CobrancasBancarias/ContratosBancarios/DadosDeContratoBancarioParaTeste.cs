/*
 * Builds in-memory rows for a bank contract and its child records, one string-keyed dictionary per
 * row, for use as integration-test data. Each record kind has a single-row factory whose optional
 * parameters supply defaults, and a paired list method that calls that factory with explicit
 * arguments to produce a fixed set of rows. Most list methods spread their rows over contract ids
 * 10 and 20, with two rows for 10 and one for 20, so tests can filter by contract and expect known
 * counts. No state is shared: every call builds new dictionaries, lists and byte arrays, so a test
 * can change what it gets without affecting later calls.
 */
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

/// <summary>
/// Fornece dados de contrato bancário e suas filhas (<c>OBNKC</c>, <c>BNK4</c>, <c>CBN2</c>,
/// <c>OBNKQ</c>, <c>BNK1</c>, <c>BNK2</c>, <c>COBRANCAS_CONTRATOS_CAMPOS_CUSTOMIZADOS</c>, <c>BNK5</c>, <c>CBN3</c>) para testes
/// de integração.
/// </summary>
public static class DadosDeContratoBancarioParaTeste
{
    /// <summary>
    /// Dados de identificação de cliente por contrato (<c>OBNKC</c>).
    /// </summary>
    public static Dictionary<string, object> ObterIdentificacaoDeClienteParaTeste(
        int contratoId = 10,
        string parceiroCodigo = "C0001",
        string clienteNaEmpresa = "EMP-1",
        string nomeDoCliente = "Cliente Um",
        string clienteNoBanco = "BANCO-1",
        DateTime? dataDeInclusao = null,
        bool excluido = false,
        DateTime? dataDeExclusao = null,
        string uf = "SP",
        string recorrenciaId = "REC-1",
        int recorrenciaStatus = 1)
    {
        // Values are stored boxed as object, with the keys written exactly as the record's column
        // names. A null dataDeInclusao falls back to a fixed default date, so rows built without
        // one are identical from run to run.
        var dados = new Dictionary<string, object>
        {
            ["ContractBank"] = contratoId,
            ["CardCode"] = parceiroCodigo,
            ["CustomerIdEmp"] = clienteNaEmpresa,
            ["CardName"] = nomeDoCliente,
            ["CustomerIdBank"] = clienteNoBanco,
            ["DateOfInclusion"] = dataDeInclusao ?? new DateTime(2026, 8, 10),
            ["Excluded"] = excluido,
            ["Uf"] = uf,
            ["RecorrenciaId"] = recorrenciaId,
            ["RecorrenciaStatus"] = recorrenciaStatus
        };
        // DateOfExclusion is added only when a date is passed, so a default row has ten keys and
        // lacks this one entirely rather than holding null. Readers must use TryGetValue or
        // ContainsKey, because the Dictionary indexer throws KeyNotFoundException for a missing
        // key; for example, only the third row of ObterIdentificacoesDeCliente has eleven keys.
        if (dataDeExclusao.HasValue)
            dados["DateOfExclusion"] = dataDeExclusao.Value;
        // The Excluded flag and the exclusion date are set independently, so excluido set to true
        // without dataDeExclusao still yields a row with no DateOfExclusion key.
        return dados;
    }

    /// <summary>
    /// Lista de identificações de cliente por contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterIdentificacoesDeCliente()
    {
        // The first row repeats every default and so equals a call with no arguments. The second
        // adds an explicit inclusion date, and the third, for contract 20, is the only one marked
        // excluded and carrying an exclusion date, which lets a test tell excluded rows apart from
        // active ones.
        return new List<Dictionary<string, object>>
        {
            ObterIdentificacaoDeClienteParaTeste(10, "C0001", "EMP-1", "Cliente Um", "BANCO-1", uf: "SP", recorrenciaId: "REC-1", recorrenciaStatus: 1),
            ObterIdentificacaoDeClienteParaTeste(10, "C0002", "EMP-2", "Cliente Dois", "BANCO-2", new DateTime(2026, 8, 11), uf: "RJ", recorrenciaId: "REC-2", recorrenciaStatus: 2),
            ObterIdentificacaoDeClienteParaTeste(20, "C0003", "EMP-3", "Cliente Três", "BANCO-3", new DateTime(2026, 8, 12), excluido: true, dataDeExclusao: new DateTime(2026, 8, 13), uf: "MG", recorrenciaId: "REC-3", recorrenciaStatus: 3)
        };
    }

    /// <summary>
    /// Ação de remessa do contrato (<c>BNK4</c>).
    /// </summary>
    public static Dictionary<string, object> ObterAcaoDaRemessaParaTeste(
        int contratoId = 10,
        string codigo = "01",
        int status = 1,
        bool alteraVencimento = true,
        bool alteraCampo = false,
        bool alteraDesconto = false,
        bool alteraAbatimento = false,
        bool processamentoAutomatico = true,
        bool inclusaoDeProtestoNegativacao = false,
        bool inclusaoDeVendor = false) =>
        new Dictionary<string, object>
        {
            ["ContractBankID"] = contratoId,
            ["Code"] = codigo,
            ["Status"] = status,
            ["DueDateCommand"] = alteraVencimento,
            ["ChangeFieldCommand"] = alteraCampo,
            ["DiscountComissionCommand"] = alteraDesconto,
            ["AbatementChange"] = alteraAbatimento,
            ["ProcessamentoAutomatico"] = processamentoAutomatico,
            ["InclusaoDeProtestoNegativacao"] = inclusaoDeProtestoNegativacao,
            ["InclusaoDeVendor"] = inclusaoDeVendor
        };

    /// <summary>
    /// Lista de ações de remessa do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterAcoesDaRemessa()
    {
        // All ten arguments are positional, so they follow the parameter order: contract id, code,
        // status, then the seven flags in declaration order. Across the three rows each flag is
        // true in at least one row and false in another, so a test that maps one column to the
        // wrong field sees a mismatch. The first row equals the defaults.
        return new List<Dictionary<string, object>>
        {
            ObterAcaoDaRemessaParaTeste(10, "01", 1, true, false, false, false, true, false, false),
            ObterAcaoDaRemessaParaTeste(10, "02", 2, false, true, true, false, false, true, false),
            ObterAcaoDaRemessaParaTeste(20, "03", 3, false, false, false, true, true, false, true)
        };
    }

    /// <summary>
    /// Bandeira de cartão do contrato (<c>CBN2</c>).
    /// </summary>
    public static Dictionary<string, object> ObterBandeiraDeCartaoParaTeste(
        int contratoId = 10,
        string bandeira = "Visa",
        int cartaoId = 1) =>
        new Dictionary<string, object>
        {
            ["ContratoId"] = contratoId,
            ["Bandeira"] = bandeira,
            ["CartaoId"] = cartaoId
        };

    /// <summary>
    /// Lista de bandeiras de cartão do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterBandeirasDeCartao()
    {
        // Card ids 1 to 3 are unique, while contract 10 owns two of the rows. A test filtering by
        // ContratoId 10 therefore expects two rows, and one for 20.
        return new List<Dictionary<string, object>>
        {
            ObterBandeiraDeCartaoParaTeste(10, "Visa", 1),
            ObterBandeiraDeCartaoParaTeste(10, "Mastercard", 2),
            ObterBandeiraDeCartaoParaTeste(20, "Elo", 3)
        };
    }

    /// <summary>
    /// Campo customizado do contrato (<c>COBRANCAS_CONTRATOS_CAMPOS_CUSTOMIZADOS</c>).
    /// </summary>
    public static Dictionary<string, object> ObterCampoCustomizadoParaTeste(
        int contratoId = 10,
        string descricao = "Convênio",
        string valor = "123456") =>
        new Dictionary<string, object>
        {
            ["ContractBank"] = contratoId,
            ["Description"] = descricao,
            ["Value"] = valor
        };

    /// <summary>
    /// Lista de campos customizados do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterCamposCustomizados()
    {
        // Values stay strings even when they look numeric, so "019" keeps its leading zero. Rows
        // are keyed by ContractBank plus Description, and contract 10 has two distinct
        // descriptions.
        return new List<Dictionary<string, object>>
        {
            ObterCampoCustomizadoParaTeste(10, "Convênio", "123456"),
            ObterCampoCustomizadoParaTeste(10, "Carteira", "17"),
            ObterCampoCustomizadoParaTeste(20, "Variação", "019")
        };
    }

    /// <summary>
    /// Empresa do contrato (<c>BNK5</c>).
    /// </summary>
    public static Dictionary<string, object> ObterEmpresaParaTeste(
        int contratoId = 10,
        int empresaId = 1,
        string formaDePagamento = "BOL",
        string contaContabilParaBaixa = "1.01.01",
        string contaContabilParaDesconto = "4.01.01",
        string agenciaBanco = "1234",
        string contaBanco = "12345-6",
        string contaContabilBanco = "1.01.02") =>
        new Dictionary<string, object>
        {
            ["ContractBank"] = contratoId,
            ["CompanyID"] = empresaId,
            ["PayMethCode"] = formaDePagamento,
            ["AccountDown"] = contaContabilParaBaixa,
            ["AccountDiscount"] = contaContabilParaDesconto,
            ["AgenciaBanco"] = agenciaBanco,
            ["ContaBanco"] = contaBanco,
            ["ContaContabilBanco"] = contaContabilBanco
        };

    /// <summary>
    /// Lista de empresas do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterEmpresas()
    {
        // Company id 1 appears under both contract 10 and contract 20, so only the pair of
        // ContractBank and CompanyID identifies a row. Contract 10 also has two companies with
        // different payment methods and accounts.
        return new List<Dictionary<string, object>>
        {
            ObterEmpresaParaTeste(10, 1, "BOL", "1.01.01", "4.01.01", "1234", "12345-6", "1.01.02"),
            ObterEmpresaParaTeste(10, 2, "PIX", "1.01.03", "4.01.02", "5678", "98765-4", "1.01.04"),
            ObterEmpresaParaTeste(20, 1, "BOL", "1.01.05", "4.01.03", "9999", "55555-5", "1.01.06")
        };
    }

    /// <summary>
    /// Lista contendo apenas a empresa correspondente ao par informado.
    /// </summary>
    public static List<Dictionary<string, object>> ObterEmpresaVinculada(int contratoId, int empresaId)
    {
        // Builds its single row directly instead of through ObterEmpresaParaTeste, so the row
        // holds only three keys and has no account, branch or bank entries. PayMethCode is always
        // "BOL", whatever pair is passed.
        return new List<Dictionary<string, object>>
        {
            new Dictionary<string, object>
            {
                // Both ids are echoed unchanged, with no check that the pair exists among the rows
                // of ObterEmpresas.
                ["ContractBank"] = contratoId,
                ["CompanyID"] = empresaId,
                ["PayMethCode"] = "BOL"
            }
        };
    }

    /// <summary>
    /// Layout do contrato (<c>BNK1</c>).
    /// </summary>
    public static Dictionary<string, object> ObterLayoutParaTeste(
        int id = 10,
        byte[]? layout = null,
        byte[]? layoutVerso = null,
        bool usaQuery = false,
        string query = "SELECT 1") =>
        new Dictionary<string, object>
        {
            ["ID"] = id,
            ["Layout"] = layout ?? new byte[] { 1, 2, 3 },
            ["LeyoutVerso"] = layoutVerso ?? new byte[] { 4, 5 },
            ["UseQuery"] = usaQuery,
            ["Query"] = query
        };

    /// <summary>
    /// Lista de layouts do contrato, com 2 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterLayouts()
    {
        // The first row passes null for both arrays and so takes the defaults {1, 2, 3} and {4,
        // 5}; the second supplies its own arrays and turns UseQuery on. Keys such as "ID" and
        // "LeyoutVerso" are matched exactly and case-sensitively by the default comparer. Because
        // each array is a new instance, tests must compare contents (for example with
        // SequenceEqual), not references.
        return new List<Dictionary<string, object>>
        {
            ObterLayoutParaTeste(10, null, null, false, "SELECT 1"),
            ObterLayoutParaTeste(20, new byte[] { 6, 7 }, new byte[] { 8, 9 }, true, "SELECT 2")
        };
    }

    /// <summary>
    /// Layout de boleto do contrato (<c>BNK2</c>).
    /// </summary>
    public static Dictionary<string, object> ObterLayoutDeBoletoParaTeste(
        int contratoCodigo = 10,
        string nomeFormato = "PadraoA4",
        string descricao = "Boleto A4",
        byte[]? formato = null) =>
        new Dictionary<string, object>
        {
            ["ContratoCodigo"] = contratoCodigo,
            ["NomeFormato"] = nomeFormato,
            ["Descricao"] = descricao,
            ["Formato"] = formato ?? new byte[] { 1, 2, 3 }
        };

    /// <summary>
    /// Lista de layouts de boleto do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterLayoutsDeBoleto()
    {
        // The first row passes null for formato and so stores the default {1, 2, 3}; the other two
        // supply their own bytes. These rows link to the contract through ContratoCodigo rather
        // than the ContractBank key used by other record kinds.
        return new List<Dictionary<string, object>>
        {
            ObterLayoutDeBoletoParaTeste(10, "PadraoA4", "Boleto A4", null),
            ObterLayoutDeBoletoParaTeste(10, "Carne", "Carnê", new byte[] { 4, 5, 6 }),
            ObterLayoutDeBoletoParaTeste(20, "PadraoCarta", "Boleto carta", new byte[] { 7, 8, 9 })
        };
    }

    /// <summary>
    /// Layout customizado do contrato (<c>CBN3</c>).
    /// </summary>
    public static Dictionary<string, object> ObterLayoutCustomizadoParaTeste(
        int id = 1,
        string nomeDoLayout = "Layout HTML A",
        byte[]? htmlFrente = null,
        byte[]? htmlVerso = null) =>
        new Dictionary<string, object>
        {
            ["Id"] = id,
            ["LayoutName"] = nomeDoLayout,
            ["HtmlFrente"] = htmlFrente ?? new byte[] { 1, 2 },
            ["HtmlVerso"] = htmlVerso ?? new byte[] { 3, 4 }
        };

    /// <summary>
    /// Lista de layouts customizados do contrato, com 2 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterLayoutsCustomizados()
    {
        // These rows carry only their own Id, 1 and 2, with no contract key, so they cannot be
        // filtered by contract the way the other lists can. The first row takes the default byte
        // arrays {1, 2} and {3, 4}.
        return new List<Dictionary<string, object>>
        {
            ObterLayoutCustomizadoParaTeste(1, "Layout HTML A", null, null),
            ObterLayoutCustomizadoParaTeste(2, "Layout HTML B", new byte[] { 5, 6 }, new byte[] { 7, 8 })
        };
    }

    /// <summary>
    /// Licença da remessa do contrato (<c>OBNKQ</c>).
    /// </summary>
    public static Dictionary<string, object> ObterLicencaParaTeste(
        int arquivoId = 101,
        int modalidadeId = 1,
        int contratoId = 10,
        string outrasInformacoes = "Informação A",
        string agencia = "1234",
        string bancoCodigo = "001",
        string carteiraCodigo = "17",
        bool origemBanco = true,
        string layoutRemessa = "CNAB240",
        string carteiraNome = "Carteira A",
        string sacadorAvalista = "Empresa A",
        bool gerarRegistroNotaFiscalNaRemessa = true,
        string cnpjCpfSacador = "12345678000199") =>
        new Dictionary<string, object>
        {
            ["ArquiveId"] = arquivoId,
            ["ModeId"] = modalidadeId,
            ["ContractBankId"] = contratoId,
            ["OtherInfo1"] = outrasInformacoes,
            ["Branch"] = agencia,
            ["BankCode"] = bancoCodigo,
            ["WalletCode"] = carteiraCodigo,
            ["SourceBank"] = origemBanco,
            ["LayoutRemessa"] = layoutRemessa,
            ["CarteiraNome"] = carteiraNome,
            ["SacadorAvalista"] = sacadorAvalista,
            ["GerarRegistroNotaFiscalNaRemessa"] = gerarRegistroNotaFiscalNaRemessa,
            ["CnpjCpfSacador"] = cnpjCpfSacador
        };

    /// <summary>
    /// Lista de licenças da remessa do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterLicencas()
    {
        // Thirteen positional arguments follow the parameter order exactly. ArquiveId values 101
        // to 103 are unique, while ContractBankId is 10, 10 and 20. The second row is the only one
        // with both SourceBank and GerarRegistroNotaFiscalNaRemessa false. The document numbers
        // are digit-only strings with no punctuation.
        return new List<Dictionary<string, object>>
        {
            ObterLicencaParaTeste(101, 1, 10, "Informação A", "1234", "001", "17", true, "CNAB240", "Carteira A", "Empresa A", true, "12345678000199"),
            ObterLicencaParaTeste(102, 2, 10, "Informação B", "5678", "341", "109", false, "CNAB400", "Carteira B", "Empresa B", false, "98765432000199"),
            ObterLicencaParaTeste(103, 1, 20, "Informação C", "9999", "237", "09", true, "CNAB240", "Carteira C", "Empresa C", true, "11111111000199")
        };
    }

    /// <summary>
    /// Parâmetro de API do contrato.
    /// </summary>
    public static Dictionary<string, object> ObterParametroApiParaTeste(
        int contratoId = 10,
        string nome = "ClientId",
        string valor = "cliente-1") =>
        new Dictionary<string, object>
        {
            ["ContratoId"] = contratoId,
            ["Nome"] = nome,
            ["Valor"] = valor
        };

    /// <summary>
    /// Lista de parâmetros de API do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterParametrosApi()
    {
        // Contract 10 has two parameters with different names and contract 20 has one, so a lookup
        // by contract and name finds at most one row in this data.
        return new List<Dictionary<string, object>>
        {
            ObterParametroApiParaTeste(10, "ClientId", "cliente-1"),
            ObterParametroApiParaTeste(10, "ClientSecret", "segredo-1"),
            ObterParametroApiParaTeste(20, "Scope", "boleto.write")
        };
    }

    /// <summary>
    /// Query do contrato por fonte de dados.
    /// </summary>
    public static Dictionary<string, object> ObterQueryParaTeste(
        int contratoCodigo = 10,
        string nomeDataSource = "Cliente",
        string query = "SELECT CardCode FROM OCRD",
        bool habilitada = true) =>
        new Dictionary<string, object>
        {
            ["ContratoCodigo"] = contratoCodigo,
            ["NomeDataSource"] = nomeDataSource,
            ["Query"] = query,
            ["Habilitada"] = habilitada
        };

    /// <summary>
    /// Lista de queries do contrato, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterQueries()
    {
        // The query strings are stored as data and never run here. Contract 10 has one enabled and
        // one disabled entry, so a test filtering on Habilitada expects one row for contract 10
        // and one for contract 20.
        return new List<Dictionary<string, object>>
        {
            ObterQueryParaTeste(10, "Cliente", "SELECT CardCode FROM OCRD", true),
            ObterQueryParaTeste(10, "Titulo", "SELECT DocEntry FROM OINV", false),
            ObterQueryParaTeste(20, "Filial", "SELECT BPLId FROM OBPL", true)
        };
    }

    /// <summary>
    /// Contrato bancário cadastral (<c>OBNK</c>).
    /// </summary>
    public static Dictionary<string, object> ObterContratoParaTeste(
        DateTime? data = null,
        string descricao = "Contrato Banco Um",
        int tipo = 1,
        int empresaId = 1,
        string formaDePagamento = "BOL",
        int bancoId = 1,
        string agencia = "1234",
        string conta = "12345-6",
        string proximoNossoNumero = "10001",
        int sequenciaDeRemessa = 10,
        string tokenApi = "token-1",
        DateTime? validadeTokenApi = null,
        string chaveAutenticacao3Api = "chave-1",
        int certificadoApi = 101,
        bool gerarRemessaAutomatica = true,
        bool processarRetornoAutomatico = false,
        bool registrarBoletoOnlineApi = true,
        bool inativo = false) =>
        new Dictionary<string, object>
        {
            ["Date"] = data ?? new DateTime(2026, 1, 10),
            ["Description"] = descricao,
            ["ContractType"] = tipo,
            ["CompanyID"] = empresaId,
            ["PayMethCode"] = formaDePagamento,
            ["BankKey"] = bancoId,
            ["Branch"] = agencia,
            ["Account"] = conta,
            ["NextOurNumber"] = proximoNossoNumero,
            ["SequenceRemittance"] = sequenciaDeRemessa,
            ["TokenApi"] = tokenApi,
            ["ValidadeTokenApi"] = validadeTokenApi ?? new DateTime(2026, 12, 31),
            ["ChaveAutenticacao3Api"] = chaveAutenticacao3Api,
            ["CertificadoApi"] = certificadoApi,
            ["UseGenerateAutomaticRemittance"] = gerarRemessaAutomatica,
            ["UseProcessAutomaticReturn"] = processarRetornoAutomatico,
            ["RegistrarBoletoOnlineApi"] = registrarBoletoOnlineApi,
            ["Inativo"] = inativo
        };

    /// <summary>
    /// Lista de contratos bancários, com 3 itens (cenário de lista).
    /// </summary>
    public static List<Dictionary<string, object>> ObterContratos()
    {
        // Eighteen positional arguments follow the parameter order. A null date argument falls
        // back to the factory defaults, so the first row equals a call with no arguments. These
        // rows carry no contract id key. Certificate 101 is shared by the first two rows, and only
        // the third is inactive.
        return new List<Dictionary<string, object>>
        {
            ObterContratoParaTeste(null, "Contrato Banco Um", 1, 1, "BOL", 1, "1234", "12345-6", "10001", 10, "token-1", null, "chave-1", 101, true, false, true, false),
            ObterContratoParaTeste(new DateTime(2026, 2, 10), "Contrato Banco Dois", 2, 2, "PIX", 341, "5678", "98765-4", "20001", 20, "token-2", new DateTime(2026, 11, 30), "chave-2", 101, false, true, false, false),
            ObterContratoParaTeste(new DateTime(2026, 3, 10), "Contrato Banco Três", 1, 3, "BOL", 237, "9999", "55555-5", "30001", 30, "token-3", new DateTime(2026, 10, 31), "chave-3", 202, true, true, true, true)
        };
    }
}
