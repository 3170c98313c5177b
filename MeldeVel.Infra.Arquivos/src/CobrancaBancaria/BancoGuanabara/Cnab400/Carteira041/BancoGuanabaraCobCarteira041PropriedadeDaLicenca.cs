/*
 * Holds the form metadata for Banco Guanabara carteira 041 as constant expression-bodied labels,
 * input masks and feature flags. It also holds layout, document and remittance-action lists that
 * start empty and can be replaced through their setters. The first extra-information field has a
 * label and a three-digit mask, the second has a single-space label, and the third is blank.
 * ModalidadeDeBoleto stays NaoDefinido after construction because it has no setter.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoGuanabara.Cnab400.Carteira041
{
    public class BancoGuanabaraCobCarteira041PropriedadeDaLicenca : IPropriedadeDaLicenca
    {

        public BancoGuanabaraCobCarteira041PropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }


        public bool TemOutrasInformacoes => true;
        /// <summary>
        /// Pairs with OutrasInformacao1Mascara "000"; the remessa writer puts
        /// ContaCorrenteCobranca.OutrasInformacoes1 into the detail field ParametroMovimento.
        /// </summary>
        public string OutrasInformacao1Label => "Parametro do Movimento";
        public string OutrasInformacao2Label => " ";
        public string OutrasInformacao1Mascara => "000";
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
        public string ConvenioLabel => "Código do beneficiário";
        public string AgenciaMascara => "0000";
        /// <summary>
        /// Six digits, a hyphen and one more digit, for example "123456-7".
        /// </summary>
        public string ContaMascara => "000000-0";
        public string NossoNumeroMascara => "0000000";
        public string ConvenioMascara => "0000000";
        public string DescricaoDoCedente => "Cedente";
        public string BancoCodigo => "612";
        public string BancoNumero => "612";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
