/*
 * Data shapes for Sicoob replies: a general error reply, plus success replies for looking up and
 * registering boleto, PIX and TED payments. The lower-camel-case property names mirror the reply
 * keys. Nearly every value, amounts and dates included, is a string, so parsing and comparison are
 * up to the caller. Lookup and register shapes for the same operation differ: the PIX and TED
 * lookup types hold lists of accounts, where the register types hold single objects. Boleto
 * replies in both forms are wrapped in a resultado member.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30.Retorno;

/// <summary>
/// Gathers the fields of several error formats in one type: error with error_description, a
/// mensagens list, httpCode with httpMessage and moreInformation, and type, title, status and
/// detail with an errors list. Callers must check whichever group is filled.
/// </summary>
public class RetornoErroSicoob
{
    public RetornoErroSicoob()
    {
        // The lists start empty, so an instance whose reply lacks these keys still yields empty
        // lists, not null.
        mensagens = new List<Mensagen>();
        errors = new List<Errors>();
    }

    public string error { get; set; }
    public string error_description { get; set; }
    public List<Mensagen> mensagens { get; set; }
    public string httpCode { get; set; }
    public string httpMessage { get; set; }
    public string moreInformation { get; set; }
    public string status { get; set; }
    public string type { get; set; }
    public string title { get; set; }
    public string detail { get; set; }
    public string correlationId { get; set; }
    public List<Errors> errors { get; set; }
    /// <summary>
    /// A bool among string reply fields. It stays false until it is set.
    /// </summary>
    public bool ErroToken { get; set; }
}

/// <summary>
/// One entry of mensagens: the message text and its code, both strings.
/// </summary>
public class Mensagen
{
    public string mensagem { get; set; }
    public string codigo { get; set; }
}

/// <summary>
/// One entry of errors, with code, title and detail.
/// </summary>
public class Errors
{
    public string code { get; set; }
    public string title { get; set; }
    public string detail { get; set; }
}

/// <summary>
/// PIX lookup reply. origem and destino are lists here, and the constructor starts them empty,
/// while the register reply holds single objects.
/// </summary>
public class RetornoSucessoConsultaPixSicoobV30
{
    public RetornoSucessoConsultaPixSicoobV30()
    {
        origem = new List<OrigemConsultaApiSicoobV30>();
        destino = new List<DestinoConsultaApiSicoobV30>();
    }

    public string endToEndId { get; set; }
    public string estado { get; set; }
    public string valor { get; set; }
    public string detalheRejeicao { get; set; }
    public string descricao { get; set; }
    public string horario { get; set; }
    public List<OrigemConsultaApiSicoobV30> origem { get; set; }
    public List<DestinoConsultaApiSicoobV30> destino { get; set; }
    public string dataAgendamento { get; set; }
}

/// <summary>
/// Same fields as OrigemApiSicoobV30, including the DICT key.
/// </summary>
public class OrigemConsultaApiSicoobV30
{
    public string ispb { get; set; }
    public string cpfCnpj { get; set; }
    public string nome { get; set; }
    public string conta { get; set; }
    public string agencia { get; set; }
    public string tipo { get; set; }
    public string chaveDict { get; set; }
}

/// <summary>
/// Unlike DestinoApiSicoobV30, this type has no chaveDict, and boolFavorecido is a real bool rather
/// than a string.
/// </summary>
public class DestinoConsultaApiSicoobV30
{
    public string ispb { get; set; }
    public string cpfCnpj { get; set; }
    public string nome { get; set; }
    public string conta { get; set; }
    public string agencia { get; set; }
    public string tipo { get; set; }
    public bool boolFavorecido { get; set; }
}

/// <summary>
/// Boleto lookup reply; every detail sits under resultado.
/// </summary>
public class RetornoSucessoConsultaSicoobV30
{
    public ResultadoConsulta resultado { get; set; }
}

/// <summary>
/// Boleto lookup details. Flags such as permiteAlterarValor, consultaEmContingencia and
/// bloquearPagamento are strings, so they must be compared as text.
/// </summary>
public class ResultadoConsulta
{
    public string numeroInstituicaoEmissora { get; set; }
    public string nomeInstituicaoEmissora { get; set; }
    public string tipoPessoaBeneficiario { get; set; }
    public string numeroCpfCnpjBeneficiario { get; set; }
    public string nomeRazaoSocialBeneficiario { get; set; }
    public string nomeFantasiaBeneficiario { get; set; }
    public string tipoPessoaBeneficiarioFinal { get; set; }
    public string numeroCpfCnpjBeneficiarioFinal { get; set; }
    public string nomeRazaoSocialBeneficiarioFinal { get; set; }
    public string nomeFantasiaBeneficiarioFinal { get; set; }
    public string tipoPessoaPagador { get; set; }
    public string numeroCpfCnpjPagador { get; set; }
    public string nomeRazaoSocialPagador { get; set; }
    public string nomeFantasiaPagador { get; set; }
    public string codigoBarras { get; set; }
    public string numeroLinhaDigitavel { get; set; }
    public string dataVencimentoBoleto { get; set; }
    public string dataLimitePagamentoBoleto { get; set; }
    public string valorBoleto { get; set; }
    public string valorAbatimentoDesconto { get; set; }
    public string valorMultaMora { get; set; }
    public string valorPagamento { get; set; }
    public string dataPagamento { get; set; }
    public string permiteAlterarValor { get; set; }
    public string consultaEmContingencia { get; set; }
    public string codigoEspecieDocumento { get; set; }
    public string codigoSituacaoBoletoPagamento { get; set; }
    public string nossoNumero { get; set; }
    public string numeroDocumento { get; set; }
    public string identificadorConsulta { get; set; }
    public string descricaoInstrucaoDesconto1 { get; set; }
    public string descricaoInstrucaoDesconto2 { get; set; }
    public string descricaoInstrucaoDesconto3 { get; set; }
    public string descricaoInstrucaoValorMinMax { get; set; }
    public string bloquearPagamento { get; set; }
    public string mensagemBloqueioPagamento { get; set; }
    public string situacaoPagamento { get; set; }
    public string descricaoDetalheSituacao { get; set; }
    /// <summary>
    /// The only non-string member. It is nullable and stays null when the reply omits it; the
    /// register reply holds idPagamento as a string instead.
    /// </summary>
    public long? idPagamento { get; set; }
}

/// <summary>
/// TED lookup reply. Unlike the register reply, it has numeroInstituicaoEmissora, agendamento is a
/// string rather than a bool, and the status code is named codSituacaoAgendamento instead of
/// codigoSituacaoAgendamento. Its accounts and creditor are lists.
/// </summary>
public class RetornoSucessoConsultaTedSicoobV30
{
    public string numeroInstituicaoEmissora { get; set; }
    public string finalidade { get; set; }
    public string numeroPa { get; set; }
    public string numeroControleIF { get; set; }
    public string mensagemErro { get; set; }
    public string idAgendamento { get; set; }
    public string numControleIdEmPotencia { get; set; }
    public string situacao { get; set; }
    public string agendamento { get; set; }
    public string historico { get; set; }
    public string tipoPessoaDebito { get; set; }
    public string nomePessoaDebito { get; set; }
    public string numeroCPFCNPJDebito { get; set; }
    public string numeroBancoFavorecido { get; set; }
    /// <summary>
    /// Spelled differently from codigoSituacaoAgendamento in the register reply, so each type reads
    /// a different key.
    /// </summary>
    public string codSituacaoAgendamento { get; set; }
    public string dataLancamento { get; set; }
    public List<ContaDebitoConsultaApiSicoobV30> debtorAccount { get; set; }
    public List<ContaCreditoConsultaApiSicoobV30> creditorAccount { get; set; }
    public List<CreditoConsultaApiSicoobV30> creditor { get; set; }
    public string date { get; set; }
    public string amount { get; set; }
}

/// <summary>
/// Same fields as ContaCreditoConsultaApiSicoobV30 and the register account types, kept as a
/// separate type.
/// </summary>
public class ContaDebitoConsultaApiSicoobV30
{
    public string ispb { get; set; }
    public string issuer { get; set; }
    public string number { get; set; }
    public string accountType { get; set; }
    public string personType { get; set; }
}

public class ContaCreditoConsultaApiSicoobV30
{
    public string ispb { get; set; }
    public string issuer { get; set; }
    public string number { get; set; }
    public string accountType { get; set; }
    public string personType { get; set; }
}

/// <summary>
/// Lookup creditor: person type, name and CPF/CNPJ.
/// </summary>
public class CreditoConsultaApiSicoobV30
{
    public string personType { get; set; }
    public string name { get; set; }
    public string cpfCnpj { get; set; }
}

/// <summary>
/// Reply to a PIX registration made through a DICT key, with the key, its type and the key owner in
/// proprietario.
/// </summary>
public class RetornoSucessoRegistroPixChaveDictSicoobV30
{
    public string endToEndId { get; set; }
    public string chave { get; set; }
    public string tipo { get; set; }
    public ProprietarioApiSicoobV30 proprietario { get; set; }
}


/// <summary>
/// PIX transfer register reply; origem and destino are single objects, unlike in the lookup reply.
/// </summary>
public class RetornoSucessoRegistroPixTransferenciaSicoobV30
{
    public string endToEndId { get; set; }
    public string estado { get; set; }
    public string valor { get; set; }
    public string detalheRejeicao { get; set; }
    public string descricao { get; set; }
    public string horario { get; set; }
    public OrigemApiSicoobV30 origem { get; set; }
    public DestinoApiSicoobV30 destino { get; set; }
    public string dataAgendamento { get; set; }
}

/// <summary>
/// Owner of the DICT key: identifier, name and type.
/// </summary>
public class ProprietarioApiSicoobV30
{
    public string identificador { get; set; }
    public string nome { get; set; }
    public string tipo { get; set; }
}

public class OrigemApiSicoobV30
{
    public string ispb { get; set; }
    public string cpfCnpj { get; set; }
    public string nome { get; set; }
    public string conta { get; set; }
    public string agencia { get; set; }
    public string tipo { get; set; }
    public string chaveDict { get; set; }
}

/// <summary>
/// Register destination. It carries chaveDict, and boolFavorecido is a string, so reading it as a
/// bool needs conversion.
/// </summary>
public class DestinoApiSicoobV30
{
    public string ispb { get; set; }
    public string cpfCnpj { get; set; }
    public string nome { get; set; }
    public string conta { get; set; }
    public string agencia { get; set; }
    public string tipo { get; set; }
    public string chaveDict { get; set; }
    public string boolFavorecido { get; set; }
}

/// <summary>
/// Boleto register reply, wrapped in resultado as the lookup reply is.
/// </summary>
public class RetornoSucessoRegistroSicoobV30
{
    public ResultadoRegistro resultado { get; set; }
}

/// <summary>
/// Boleto payment register details. These include account and agency data, the authentication
/// number, and idPagamento as a string.
/// </summary>
public class ResultadoRegistro
{
    public string numeroAgencia { get; set; }
    public string nomeAgencia { get; set; }
    public string numeroConta { get; set; }
    public string nomeProprietarioContaCorrente { get; set; }
    public string numeroLinhaDigitavel { get; set; }
    public string numeroInstituicaoEmissora { get; set; }
    public string nomeInstituicaoEmissora { get; set; }
    public string numeroCpfCnpjBeneficiario { get; set; }
    public string nomeRazaoSocialBeneficiario { get; set; }
    public string nomeFantasiaBeneficiario { get; set; }
    public string numeroCpfCnpjBeneficiarioFinal { get; set; }
    public string nomeRazaoSocialBeneficiarioFinal { get; set; }
    public string nomeFantasiaBeneficiarioFinal { get; set; }
    public string numeroCpfCnpjPagador { get; set; }
    public string nomeRazaoSocialPagador { get; set; }
    public string nomeFantasiaPagador { get; set; }
    public string dataVencimento { get; set; }
    public string valorBoleto { get; set; }
    public string valorAbatimentoDesconto { get; set; }
    public string valorMultaMora { get; set; }
    public string valorPagamento { get; set; }
    public string dataPagamento { get; set; }
    public string situacaoPagamento { get; set; }
    public string descricaoDetalheSituacao { get; set; }
    public string dataHoraCadastro { get; set; }
    public string aceitaValorDivergente { get; set; }
    public string nossoNumero { get; set; }
    public string numeroDocumento { get; set; }
    public string descricaoObservacao { get; set; }
    public string descricaoOuvidoria { get; set; }
    public string descricaoTituloComprovante { get; set; }
    public string idPagamento { get; set; }
    public string numeroAutenticacaoPagamento { get; set; }
}

/// <summary>
/// TED register reply. agendamento is a bool here, and debtorAccount, creditorAccount and creditor
/// are single objects.
/// </summary>
public class RetornoSucessoRegistroTedSicoobV30
{
    public string finalidade { get; set; }
    public string numeroPa { get; set; }
    public string numeroControleIF { get; set; }
    public string mensagemErro { get; set; }
    public string idAgendamento { get; set; }
    public string numControleIdEmPotencia { get; set; }
    public string situacao { get; set; }
    public bool agendamento { get; set; }
    public string historico { get; set; }
    public string tipoPessoaDebito { get; set; }
    public string nomePessoaDebito { get; set; }
    public string numeroCPFCNPJDebito { get; set; }
    public string numeroBancoFavorecido { get; set; }
    public string codigoSituacaoAgendamento { get; set; }
    public string dataLancamento { get; set; }
    public ContaDebitoApiSicoobV30 debtorAccount { get; set; }
    public ContaCreditoApiSicoobV30 creditorAccount { get; set; }
    public CredorApiSicoobV30 creditor { get; set; }
    public string date { get; set; }
    public string amount { get; set; }
}

/// <summary>
/// Debit account of a TED register; same fields as the credit account type.
/// </summary>
public class ContaDebitoApiSicoobV30
{
    public string ispb { get; set; }
    public string issuer { get; set; }
    public string number { get; set; }
    public string accountType { get; set; }
    public string personType { get; set; }
}

public class ContaCreditoApiSicoobV30
{
    public string ispb { get; set; }
    public string issuer { get; set; }
    public string number { get; set; }
    public string accountType { get; set; }
    public string personType { get; set; }
}

/// <summary>
/// Creditor of a TED register: person type, CPF/CNPJ and name.
/// </summary>
public class CredorApiSicoobV30
{
    public string personType { get; set; }
    public string cpfCnpj { get; set; }
    public string name { get; set; }
}
