/*
 * Plain data classes for the JSON replies of Bradesco's boleto API: an error shape with a list of
 * field-validation errors, a flat success record for a registration, and a success record for a
 * query whose titulo nests Cedente, Sacado, Sacador and Baixa objects. They hold no logic, only
 * auto-properties whose names and types decide how each reply value is stored. No property has an
 * initializer, so reference-typed members stay null until assigned. Most dates are strings, most
 * amounts are int whole numbers, and a few identifiers are long.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV33.Retornos
{
    /// <summary>
    /// Retorno de erro da API, gerado da classe RetornoErroBradescoApiV22
    /// Mapeia erro do body da requisição que pode ser retornado pela API, em caso de objeto inválido ou nulo
    /// </summary>
    public class ErroBradescoApiV33
    {
        public string code { get; set; } // Alterado da V22 de 'cdErro' para 'code'
        public string message { get; set; } // Alterado da V22 de 'msgErro' para 'message'
        public string details { get; set; } // Alterado da V22 de 'dsErro' para 'details'
        /// <summary>
        /// codigo, mensagem and mensagemDesenvolvedor sit beside code, message and details, so one
        /// instance can hold either error layout; the members a given reply lacks stay null.
        /// </summary>
        public string codigo { get; set; } // Novo, caso o erro seja de Autenticação (Precisa ser tratado pelo Request)
        public string mensagem { get; set; } // Novo, caso o erro seja de Autenticação (Precisa ser tratado pelo Request)
        public string mensagemDesenvolvedor { get; set; } // Novo, caso o erro seja de Autenticação (Precisa ser tratado pelo Request)

        /// <summary>
        /// Null, not empty, when nothing assigns it, so callers must check it before iterating.
        /// </summary>
        public List<ErroRegistroBradescoV33> errosValidacao { get; set; } //Alterado o nome do array de 'erroValidacao' para 'errosValidacao'
    }

    /// <summary>
    /// Tipo dos erros de validação nos campos da requisição
    /// </summary>
    public class ErroRegistroBradescoV33
    {
        public string campo { get; set; }
        public string tipoRestricao { get; set; }
        public string mensagem { get; set; }

        /// <summary>
        /// Both limits are strings, so they must be parsed before any numeric comparison with a
        /// field's length.
        /// </summary>
        public string tamanhoMinimoEsperado { get; set; } //Alterado de campoInt para 'tamanhoMinimoEsperado'
        public string tamanhoMaximoPermitido { get; set; } //Alterado de campoString para 'tamanhoMaximoPermitido'
    }


    /// <summary>
    /// Retorno de Sucesso vindo do registro
    /// </summary>
    public class RetornoSucessoRegistroBradescoApiV33
    {
        /// <summary>
        /// The return code is a string, so any test for success is a string comparison, not a
        /// numeric one.
        /// </summary>
        public string codigoRetorno { get; set; }
        public string mensagemRetorno { get; set; }
        /// <summary>
        /// negociacao and nuTituloGerado are long: a value such as 10000000000 is above int's
        /// maximum of 2,147,483,647 and would not fit in an int field.
        /// </summary>
        public long negociacao { get; set; }
        public int idProduto { get; set; }
        public long nuTituloGerado { get; set; }  //Alterado de int para long
        //Beneficiario
        public string nomeBeneficiario { get; set; }
        public string logradouroBeneficiario { get; set; }
        public string nuLogradouroBeneficiario { get; set; }
        public string complementoLogradouroBeneficiario { get; set; }
        public string bairroBeneficiario { get; set; }
        /// <summary>
        /// The beneficiary's CEP and complement are both int, so leading zeros are not kept; a
        /// complement of 050 is held as 50 and must be padded back when shown.
        /// </summary>
        public int cepBeneficiario { get; set; }
        public int cepComplementoBeneficiario { get; set; }
        public string municipioBeneficiario { get; set; }
        public string ufBeneficiario { get; set; }
        //Pagador
        public string nomePagador { get; set; }
        /// <summary>
        /// A 14-digit number such as 12345678000195 is far above int's 2,147,483,647, so long is
        /// needed here and in cnpjCpfSacadorAvalista.
        /// </summary>
        public long cpfcnpjPagador { get; set; }  //Alterado de int para long
        public string enderecoPagador { get; set; }
        public string bairroPagador { get; set; }
        public string municipioPagador { get; set; }
        public string ufPagador { get; set; }
        public int cepPagador { get; set; }
        /// <summary>
        /// Unlike the beneficiary's int complement, this one is a string and keeps any leading
        /// zeros as received.
        /// </summary>
        public string cepComplementoPagador { get; set; }
        public string endEletronicoPagador { get; set; }
        //Sacador Avalista
        public string nomeSacadorAvalista { get; set; }
        public long cnpjCpfSacadorAvalista { get; set; }  //Alterado de int para long
        public string enderecoSacadorAvalista { get; set; }
        public string municipioSacadorAvalista { get; set; }
        public string ufSacadorAvalista { get; set; }
        public int cepSacadorAvalista { get; set; }
        public int cepComplementoSacadorAvalista { get; set; }
        //Titulo
        public string seuNumeroTitulo { get; set; }
        /// <summary>
        /// Dates in this record are stored as strings in whatever format the reply sends, and
        /// nothing in this class parses or checks them.
        /// </summary>
        public string dtRegistro { get; set; }
        public string especieDocumentoTitulo { get; set; }
        public string descEspecie { get; set; }
        /// <summary>
        /// vlIOF, vlTitulo, vlAbatimento and the other vl fields are int, so they hold only whole
        /// numbers up to 2,147,483,647.
        /// </summary>
        public int vlIOF { get; set; }
        public string dtEmissao { get; set; }
        public string codigoMoedaTitulo { get; set; }
        public int quantidadeMoeda { get; set; }
        public int quantidadeCasas { get; set; }
        public string dtVencimento { get; set; }
        public string descricacaoMoeda { get; set; }
        public int vlTitulo { get; set; }
        public int vlAbatimento { get; set; }
        public string dtInstrucaoProtestoNegativao { get; set; }
        public int diasInstrucaoProtestoNegativao { get; set; }
        public string dataEnvioCartorio { get; set; }
        public string numeroCartorio { get; set; }
        public string numeroProtocoloCartorio { get; set; }
        public string dataPedidoSustacao { get; set; }
        public string dataSustacao { get; set; }
        /// <summary>
        /// Fine and each of the three discounts repeat one group of members: a date string, an int
        /// value, a decimal-places count, a value code and a description string.
        /// </summary>
        public string dtMulta { get; set; }
        public int vlMulta { get; set; }
        /// <summary>
        /// No scaling between an int value and its decimal-places field happens here, so any
        /// conversion to a fractional amount belongs to the code that reads these values.
        /// </summary>
        public int qtdeCasasDecimaisMulta { get; set; }
        public int cdValorMulta { get; set; }
        public string descCdMulta { get; set; }
        public string dtJuros { get; set; }
        public int vlJurosAoDia { get; set; }
        public string dtDesconto1Bonificacao { get; set; }
        public int vlDesconto1Bonificacao { get; set; }
        public int qtdeCasasDecimaisDesconto1Bonificacao { get; set; }
        public int cdValorDesconto1Bonificacao { get; set; }
        public string descCdDesconto1Bonificacao { get; set; }
        public string dtDesconto2 { get; set; }
        public int vlDesconto2 { get; set; }
        public int qtdeCasasDecimaisDesconto2 { get; set; }
        public int cdValorDesconto2 { get; set; }
        public string descCdDesconto2 { get; set; }
        public string dtDesconto3 { get; set; }
        public int vlDesconto3 { get; set; }
        public int qtdeCasasDecimaisDesconto3 { get; set; }
        public int cdValorDesconto3 { get; set; }
        public string descCdDesconto3 { get; set; }
        public int diasDispensaMulta { get; set; }
        public int diasDispensaJuros { get; set; }
        //BOLETO
        public string cdBarras { get; set; }
        public string linhaDigitavel { get; set; }
        public int valorDespesas { get; set; }
        public string tipoEndosso { get; set; }
        public int codigoOrigemProtesto { get; set; }
        public string codigoOrigemTitulo { get; set; }
        public int tpVencimento { get; set; }
        public int indInstrucaoProtesto { get; set; }
        public int indicadorDecurso { get; set; }
        public int quantidadeDiasDecurso { get; set; }
        public int cdValorJuros { get; set; }
        public int tpDesconto1 { get; set; }
        public int tpDesconto2 { get; set; }
        public int tpDesconto3 { get; set; }
        public string nuControleParticipante { get; set; }
        public int diasJuros { get; set; }
        public int cdJuros { get; set; }
        public int vlJuros { get; set; }
        /// <summary>
        /// cpfcnpjBeneficirio keeps this spelling as it stands, and renaming it would change the
        /// key a name-based JSON binder looks for. Unlike cpfcnpjPagador, it is a string.
        /// </summary>
        public string cpfcnpjBeneficirio { get; set; }
        public int vlTituloEmitidoBoleto { get; set; }
        public string dtVencimentoBoleto { get; set; }
        public string dtLimitePagamentoBoleto { get; set; }
    }

    /// <summary>
    /// Retorno de Sucesso vindo da consulta
    /// </summary>
    public class RetornoSucessoConsultaBradescoApiV33
    {
        /// <summary>
        /// The top-level fields are all strings, and the title details live only in titulo, which
        /// stays null if nothing assigns it.
        /// </summary>
        public string status { get; set; }
        public string transacao { get; set; }
        public string mensagem { get; set; }
        public string causa { get; set; }
        public Titulo titulo { get; set; }
    }

    /// <summary>
    /// Holds the queried title in one object, with separate nested objects for Cedente, Sacado,
    /// Sacador and Baixa; each nested reference needs a null check before its members are read.
    /// </summary>
    public class Titulo
    {
        public int agencCred { get; set; }
        public int ctaCred { get; set; }
        public string digCred { get; set; }
        public int razCredt { get; set; }
        public int cip { get; set; }
        /// <summary>
        /// Both codStatus (int) and status (string) are stored, and nothing here keeps one
        /// consistent with the other.
        /// </summary>
        public int codStatus { get; set; }
        public string status { get; set; }
        public Cedente cedente { get; set; }
        public Sacado sacado { get; set; }
        public string enderecoEma { get; set; }
        public string cebp { get; set; }
        public string debitoAuto { get; set; }
        public string aceite { get; set; }
        public Sacador sacador { get; set; }
        public int cense { get; set; }
        public int agenOper { get; set; }
        public int bcoDepos { get; set; }
        public int agenDepos { get; set; }
        public string snumero { get; set; }
        public string especDocto { get; set; }
        public string descrEspec { get; set; }
        /// <summary>
        /// dataReg, dataEmis and dataVencto are strings, whereas dataImpressao, horaImpressao and
        /// dtPagto further down are int and so hold digits only, with no separators.
        /// </summary>
        public string dataReg { get; set; }
        public string dataEmis { get; set; }
        public string dataVencto { get; set; }
        public string especMoeda { get; set; }
        public int qtdeMoeda { get; set; }
        public int qtdeCas { get; set; }
        public string descrMoeda { get; set; }
        /// <summary>
        /// valMoeda, valorIof, valAbat and the later val fields are int whole numbers, so any
        /// fractional part must be handled outside this class.
        /// </summary>
        public int valMoeda { get; set; }
        public int valorIof { get; set; }
        public int valAbat { get; set; }
        public string dataMulta { get; set; }
        public int diasMulta { get; set; }
        public int valMulta { get; set; }
        public int qtdeCasMul { get; set; }
        public int codValMul { get; set; }
        public string descrMulta { get; set; }
        public string dataPerm { get; set; }
        public int diasJuros { get; set; }
        public int valPerm { get; set; }
        public int codComisPerm { get; set; }
        /// <summary>
        /// The three discount groups share one shape, dataDescN, valDescN, qtdeCasDeN, codValDeN
        /// and descrDescN with N from 1 to 3, matching the fine group just above.
        /// </summary>
        public string dataDesc1 { get; set; }
        public int valDesc1 { get; set; }
        public int qtdeCasDe1 { get; set; }
        public int codValDe1 { get; set; }
        public string descrDesc1 { get; set; }
        public string dataDesc2 { get; set; }
        public int valDesc2 { get; set; }
        public int qtdeCasDe2 { get; set; }
        public int codValDe2 { get; set; }
        public string descrDesc2 { get; set; }
        public string dataDesc3 { get; set; }
        public int valDesc3 { get; set; }
        public int qtdeCasDe3 { get; set; }
        public int codValDe3 { get; set; }
        public string descrDesc3 { get; set; }
        public string dataInstr { get; set; }
        public int diasProt { get; set; }
        public string dataCartor { get; set; }
        public string numCartor { get; set; }
        public string numProtoc { get; set; }
        public string dataPedSus { get; set; }
        public string dataSust { get; set; }
        public int despCart { get; set; }
        public int bcoCentr { get; set; }
        public int ageCentr { get; set; }
        public int acessEsc { get; set; }
        public string tipEndo { get; set; }
        public int oriProt { get; set; }
        public string corige35 { get; set; }
        public int ctpoVencto { get; set; }
        public int codInscrProt { get; set; }
        public int qtdDiasDecurPrz { get; set; }
        public string ctrlPartic { get; set; }
        public int diasComisPerm { get; set; }
        public int qmoedaComisPerm { get; set; }
        public string indTitParceld { get; set; }
        public string indParcelaPrin { get; set; }
        public string indBoletoDda { get; set; }
        /// <summary>
        /// codBarras and linhaDig are strings, so their digits are kept unchanged, including
        /// leading zeros.
        /// </summary>
        public string codBarras { get; set; }
        public string linhaDig { get; set; }
        public int valorMoedaBol { get; set; }
        public string dataVenctoBol { get; set; }
        public string dataLimitePgt { get; set; }
        /// <summary>
        /// dataImpressao and horaImpressao are int, so a leading zero is lost; for example, 0930 is
        /// held as 930 and needs padding back to four digits when displayed.
        /// </summary>
        public int dataImpressao { get; set; }
        public int horaImpressao { get; set; }
        public string identTitDda { get; set; }
        public string exibeLinDig { get; set; }
        public string permitePgtoParcial { get; set; }
        public int qtdePgtoParcial { get; set; }
        public int dtPagto { get; set; }
        public int vlrPagto { get; set; }
        public int qtdPagto { get; set; }
        public int bcoProc { get; set; }
        public int ageProc { get; set; }
        /// <summary>
        /// baixa is null until assigned, so reading baixa.codigo needs a null check first.
        /// </summary>
        public Baixa baixa { get; set; }
    }

    public class Cedente
    {
        /// <summary>
        /// cnpj is a string in Cedente, Sacado and Sacador, unlike the long CPF/CNPJ fields of the
        /// registration record, so leading zeros survive here.
        /// </summary>
        public string cnpj { get; set; }
        public string nome { get; set; }
        public string endereco { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        /// <summary>
        /// cep is an int and cepc a string, the same split as the payer CEP in the registration
        /// record; an int cep drops leading zeros.
        /// </summary>
        public int cep { get; set; }
        public string cepc { get; set; }
        public string cidade { get; set; }
        public string uf { get; set; }
    }

    /// <summary>
    /// Sacado has Cedente's members except numero and complemento.
    /// </summary>
    public class Sacado
    {
        public string cnpj { get; set; }
        public string nome { get; set; }
        public string endereco { get; set; }
        public string bairro { get; set; }
        public int cep { get; set; }
        public string cepc { get; set; }
        public string cidade { get; set; }
        public string uf { get; set; }
    }

    /// <summary>
    /// Sacador has the same members as Sacado except bairro.
    /// </summary>
    public class Sacador
    {
        public string cnpj { get; set; }
        public string nome { get; set; }
        public string endereco { get; set; }
        public int cep { get; set; }
        public string cepc { get; set; }
        public string cidade { get; set; }
        public string uf { get; set; }
    }

    public class Baixa
    {
        public int codigo { get; set; }
        public string descricao { get; set; }
        /// <summary>
        /// data is an int, unlike most dates in this file, so it holds digits only and loses any
        /// leading zero.
        /// </summary>
        public int data { get; set; }
    }
}
