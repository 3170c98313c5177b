/*
 * Gives the deserialization targets for a boleto query response. The root data leads to
 * dadosConsulta, which groups the payer, the boleto itself, the sacador avalista, settlement or
 * write-off data, the copy-and-paste code, beneficiary messages and instruction events. Property
 * names are lowercase and bind by name to the JSON keys, so renaming a property unbinds it. Most
 * dates and amounts stay strings, some are decimal or double, and members typed object accept any
 * JSON shape.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30.Retornos
{
    public class RetornoSucessoBancoSafraApiV30
    {
        /// <summary>
        /// Every field of the query sits one level down, under data.dadosConsulta.
        /// </summary>
        public DataSucessoConsulta data { get; set; }
    }

    public class CodigoCopiaECola
    {
        public string copiaECola { get; set; }
    }

    public class DadosBoleto
    {
        public string envioEletronico { get; set; }
        public object celularEnvio { get; set; }
        public string emailEnvio { get; set; }
        public string especie { get; set; }
        public string tipoCobranca { get; set; }
        /// <summary>
        /// valorBoleto arrives as a string while valorAbatimento is decimal, so comparing or adding
        /// them needs parsing first.
        /// </summary>
        public string valorBoleto { get; set; }
        public string dataVencimento { get; set; }
        public string numeroDocumento { get; set; }
        public string situacao { get; set; }
        public string nossoNumero { get; set; }
        public string formaRecebimento { get; set; }
        public string agenciaCobranca { get; set; }
        public string dataEmissao { get; set; }
        public string dataOperacao { get; set; }
        public decimal valorAbatimento { get; set; }
        public string dataJuros { get; set; }
        public string tipojuros { get; set; }
        public decimal taxaJuros { get; set; }
        public string dataMulta { get; set; }
        public string tipoMulta { get; set; }
        /// <summary>
        /// taxaMulta is double while taxaJuros is decimal, so arithmetic mixing them needs an
        /// explicit conversion.
        /// </summary>
        public double taxaMulta { get; set; }
        public string protesto { get; set; }
        public string tipoDesconto { get; set; }
        public string dataDesconto1 { get; set; }
        public double valorDesconto1 { get; set; }
        public string dataDesconto2 { get; set; }
        public double valorDesconto2 { get; set; }
        public string dataDesconto3 { get; set; }
        /// <summary>
        /// valorDesconto3 is a string, unlike the double valorDesconto1 and valorDesconto2, so the
        /// three discounts cannot be handled through one numeric path.
        /// </summary>
        public string valorDesconto3 { get; set; }
        public string baixa { get; set; }
        public string codigoDeBarras { get; set; }
        public string identificadorDDA { get; set; }
        public string iup { get; set; }
    }

    public class DadosConsulta
    {
        public DadosPagador dadosPagador { get; set; }
        public DadosBoleto dadosBoleto { get; set; }
        public DadosSacadorAvalista dadosSacadorAvalista { get; set; }
        public DadosLiquidacaoBaixado dadosLiquidacaoBaixado { get; set; }
        public CodigoCopiaECola codigoCopiaECola { get; set; }
        /// <summary>
        /// Beneficiary messages are kept as untyped objects, so each item has to be cast or
        /// inspected before use.
        /// </summary>
        public List<object> mensagemBeneficiario { get; set; }
        public List<InstrucoesOcorrencia> instrucoesOcorrencias { get; set; }

    }

    public class DadosLiquidacaoBaixado
    {
        public string dataLiquidacaoBaixa { get; set; }
        /// <summary>
        /// valorPago is decimal, unlike the string valorBoleto.
        /// </summary>
        public decimal valorPago { get; set; }
        public string cpfCnpjPortador { get; set; }
        public string nomePortador { get; set; }
    }

    public class DadosPagador
    {
        public string nomeCompleto { get; set; }
        public string cpfCnpj { get; set; }
        public string tipoPessoa { get; set; }
        public string email { get; set; }
        public object celular { get; set; }
        public string endereco { get; set; }
        public string cidade { get; set; }
        public string estado { get; set; }
        public string cep { get; set; }
    }

    public class DadosSacadorAvalista
    {
        public object tipoPessoaSacadorAvalista { get; set; }
        public string cpfCnpjSacadorAvalista { get; set; }
        public object nomeSacadorAvalista { get; set; }
    }

    public class DataSucessoConsulta
    {
        public DadosConsulta dadosConsulta { get; set; }
    }

    public class InstrucoesOcorrencia
    {
        public string data { get; set; }
        /// <summary>
        /// Renaming this property changes which JSON key it binds to.
        /// </summary>
        public string responsvel { get; set; }
        public string descricaoInstrucao { get; set; }
    }

}
