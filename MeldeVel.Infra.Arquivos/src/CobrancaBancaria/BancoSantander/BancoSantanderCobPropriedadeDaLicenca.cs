/*
 * Supplies fixed Santander values through the IPropriedadeDaLicenca contract: bank code 033, input
 * masks and labels for the branch, account, agreement and extra fields, and a set of feature
 * flags. The Santander layout classes each create their own instance of this class in their
 * constructors.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander
{
    /// <summary>
    /// Account masks and labels of the Banco Santander billing layouts.
    /// </summary>
    public class BancoSantanderCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// Starts the five lists empty, so readers get an empty list rather than null. Their
        /// setters are public, so a caller may fill or replace them later, and the change is seen
        /// only through this one instance.
        /// </summary>
        public BancoSantanderCobPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// The masks are pattern strings handed to consumers; this class never applies them itself.
        /// </summary>
        public string AgenciaLabel => "Agência";
        public string AgenciaMascara => "0000-0";
        /// <summary>
        /// BancoCodigo and BancoNumero both return 033, the same code that every Santander layout
        /// lists in CodigosDeBanco.
        /// </summary>
        public string BancoCodigo => "033";
        public string BancoNumero => "033";
        public string ContaLabel => "Conta corrente";
        public string ContaMascara => "0000000-0";
        public string ConvenioLabel => "Código de Transmissão";
        public string ConvenioMascara => "0000000";
        public string DescricaoDoCedente => "Beneficiário";
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public string NossoNumeroMascara => "000000000000";
        /// <summary>
        /// This flag pairs with the three label and mask pairs below; the second pair is labelled
        /// as the wallet and the third as the slip agreement.
        /// </summary>
        public bool TemOutrasInformacoes => true;
        public string OutrasInformacao1Label => "Outras Informações 1";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Label => "Carteira";
        public string OutrasInformacao2Mascara => "000";
        public string OutrasInformacao3Label => "Convênio do boleto";
        public string OutrasInformacao3Mascara => "0000000";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => false;
        /// <summary>
        /// Every Santander layout reports this NaoDefinido value, because their ModalidadeDeBoleto
        /// properties read it from this object.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
