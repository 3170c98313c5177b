/*
 * Describes the fixed properties of Itaú CNAB 240 cheque collection: bank code 341, the labels and
 * input masks for agency, account, agreement and nosso número, and flags that turn off extra
 * information, guarantor, beneficiary change and Pix key. The layout, document and action lists
 * start empty and can be replaced by callers. The modality stays NaoDefinido, because its property
 * has only a getter and the constructor is the only place it is set.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240
{
    public class BancoItauCobCheque240PropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// Creates empty lists so readers of these properties get an empty list rather than null
        /// until a caller assigns one.
        /// </summary>
        public BancoItauCobCheque240PropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        /// <summary>
        /// With this false, all three extra-information labels and masks are empty strings.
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
        public string ConvenioLabel => "Convênio";
        public string AgenciaMascara => "00000-A";
        public string ContaMascara => "000000000000-A";
        public string NossoNumeroMascara => "0000000";
        public string ConvenioMascara => "000000000";
        public string DescricaoDoCedente => "Cedente";
        public string BancoCodigo => "341";
        public string BancoNumero => "341";
        public bool TemSacadorAvalista => false;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => true;
    }
}
