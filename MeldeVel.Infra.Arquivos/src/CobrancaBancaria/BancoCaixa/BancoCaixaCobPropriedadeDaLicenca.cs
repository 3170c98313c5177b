/*
 * Supplies bank 104's fixed account and agreement settings to its billing layouts, which each
 * create one instance and read ModalidadeDeBoleto from it. Labels and masks are constant getters;
 * only the five list properties hold state.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa
{
    /// <summary>
    /// Account masks and labels of the Caixa Econômica Federal billing layouts.
    /// </summary>
    public class BancoCaixaCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// All five lists start empty rather than null. Their setters are public, so a caller may
        /// replace any of them afterwards.
        /// </summary>
        public BancoCaixaCobPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
        }

        public string AgenciaLabel => "Agência";
        /// <summary>
        /// Masks use '0' for each digit, so "0000-0" reads as four digits, a hyphen and one more
        /// digit.
        /// </summary>
        public string AgenciaMascara => "0000-0";
        public string BancoCodigo => "104";
        public string BancoNumero => "104";
        public string ContaLabel => "Conta corrente";
        public string ContaMascara => "0000000-0";
        public string ConvenioLabel => "Código do Beneficiário";
        public string ConvenioMascara => "0000000";
        public string DescricaoDoCedente => "Beneficiário";
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public string NossoNumeroMascara => "00000000000000000";
        /// <summary>
        /// False, which matches the three extra-information label and mask pairs below being empty.
        /// </summary>
        public bool TemOutrasInformacoes => false;
        public string OutrasInformacao1Label => "";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => false;
        /// <summary>
        /// NaoDefinido here is what both bank-104 layouts report through their own
        /// ModalidadeDeBoleto.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
