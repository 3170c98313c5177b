/*
 * Supplies the fixed labels, masks and flags shared by the Sicredi CNAB240 and CNAB400 layouts
 * under bank code 748. Every member returns a constant except the five settable lists, which the
 * constructor starts empty so a fresh instance never exposes null.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi
{
    /// <summary>
    /// Account masks and labels of the Sicredi billing layouts.
    /// </summary>
    public class BancoSicrediCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BancoSicrediCobPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
        }

        public string AgenciaLabel => "Agência";
        /// <summary>
        /// Four digits, a hyphen and two digits. The account mask below is five digits, a hyphen
        /// and one.
        /// </summary>
        public string AgenciaMascara => "0000-00";
        public string BancoCodigo => "748";
        public string BancoNumero => "748";
        public string ContaLabel => "Conta corrente";
        public string ContaMascara => "00000-0";
        public string ConvenioLabel => "Código do Beneficiário";
        /// <summary>
        /// Five digits for the beneficiary code, matching the nosso número mask below.
        /// </summary>
        public string ConvenioMascara => "00000";
        public string DescricaoDoCedente => "Beneficiário";
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public string NossoNumeroMascara => "00000";
        /// <summary>
        /// True, unlike the Sicoob and Sofisa properties, so one extra field is offered. Its label
        /// is set just below with a one-digit mask, while slots 2 and 3 stay empty.
        /// </summary>
        public bool TemOutrasInformacoes => true;
        public string OutrasInformacao1Label => "Byte de geração do nosso número";
        public string OutrasInformacao1Mascara => "0";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        /// <summary>
        /// PIX key entry is enabled for Sicredi. The Sicoob and Sofisa properties return false.
        /// </summary>
        public bool HabilitaChavePix => true;
        public bool NaoHabilitaJurosMes => false;
    }
}
