/*
 * Supplies fixed license settings for Finaxis billing: field labels, masks and the bank code. It
 * also holds layout, document and remittance-action lists that the constructor creates empty.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis
{
    public class BancoFinaxisCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BancoFinaxisCobPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            // Get-only, so it stays NaoDefinido after construction.
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        /// <summary>
        /// No extra information fields: the flag is false and all three label/mask pairs are empty.
        /// </summary>
        public bool TemOutrasInformacoes => false;
        public string OutrasInformacao1Label => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";

        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }

        public string AgenciaLabel => "Agência";

        public string ContaLabel => "Conta corrente";

        public string ConvenioLabel => "Código do Cedente";

        public string AgenciaMascara => "00000";

        /// <summary>
        /// Seven digits, a hyphen, then one check digit.
        /// </summary>
        public string ContaMascara => "0000000-0";

        /// <summary>
        /// Ten digits; the boleto processor takes the nosso número width from this mask with its
        /// symbols removed.
        /// </summary>
        public string NossoNumeroMascara => "0000000000";

        public string ConvenioMascara => "";

        public string DescricaoDoCedente => "Cedente";

        /// <summary>
        /// Code and number share the same value.
        /// </summary>
        public string BancoCodigo => "094";

        public string BancoNumero => "094";

        public bool TemSacadorAvalista => true;

        public bool AlterarBeneficiario => true;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
