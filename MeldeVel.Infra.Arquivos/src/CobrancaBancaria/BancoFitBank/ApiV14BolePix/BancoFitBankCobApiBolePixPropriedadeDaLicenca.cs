/*
 * Supplies fixed labels, input masks and feature flags for the bank code 450 layouts, and each of
 * those layouts creates its own instance. Every scalar value is a constant, so only the five lists
 * can change after construction.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFitBank.ApiV14BolePix
{
    /// <summary>
    /// Account masks and labels of the FitBank billing layouts.
    /// </summary>
    public class BancoFitBankCobApiBolePixPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// Starts every list empty, so none is null until a caller assigns one.
        /// </summary>
        public BancoFitBankCobApiBolePixPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
        }

        public string AgenciaLabel => "Agência";
        /// <summary>
        /// The agency and account masks both end in a dash and one position: 0000-0 and 0000000-0.
        /// </summary>
        public string AgenciaMascara => "0000-0";
        public string BancoCodigo => "450";
        public string BancoNumero => "450";
        public string ContaLabel => "Conta corrente";
        public string ContaMascara => "0000000-0";
        public string ConvenioLabel => "Código da Empresa";
        public string ConvenioMascara => "";
        public string DescricaoDoCedente => "Beneficiário";
        /// <summary>
        /// Public setters let a caller replace any of these lists after construction.
        /// </summary>
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        /// <summary>
        /// Ten positions, the same our-number mask as in the 604 properties.
        /// </summary>
        public string NossoNumeroMascara => "0000000000";
        /// <summary>
        /// False, and the three OutrasInformacao label and mask pairs below are all empty.
        /// </summary>
        public bool TemOutrasInformacoes => false;
        public string OutrasInformacao1Label => "";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";
        /// <summary>
        /// True, so a guarantor is offered for these layouts.
        /// </summary>
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => false;
        /// <summary>
        /// Fixed at NaoDefinido; the layouts that hold this object return it unchanged.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        /// <summary>
        /// True here but false in the 604 properties; apart from bank code and number, that class
        /// also differs in ConvenioMascara.
        /// </summary>
        public bool HabilitaChavePix => true;
        public bool NaoHabilitaJurosMes => false;
    }
}
