/*
 * Supplies fixed settings for this collection profile through IPropriedadeDaLicenca: display
 * labels, input masks, bank code and feature flags are constants returned on every read, while the
 * five list properties start empty and are filled by whoever holds the instance.
 * ModalidadeDeBoleto has no setter, so the NaoDefinido assigned in the constructor stays its value
 * for the object's whole life.
 */
using System.Collections.Generic;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter
{
    public class BancoInterCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BancoInterCobPropriedadeDaLicenca()
        {
            // Each list starts empty rather than null, so callers can add to it or enumerate it
            // straight away; the public setters still let a caller replace any list with another.
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }


        /// <summary>
        /// Only the first extra-information slot gets a label and a mask; slot 2 returns a single
        /// space as its label and an empty mask, and slot 3 returns empty strings for both.
        /// </summary>
        public bool TemOutrasInformacoes
        {
            get { return true; }
        }

        public string OutrasInformacao1Label
        {
            get { return "Número da Operação"; }
        }

        public string OutrasInformacao2Label
        {
            get { return " "; }
        }

        public string OutrasInformacao1Mascara
        {
            get { return "0000000"; }
        }

        public string OutrasInformacao2Mascara
        {
            get { return "";  }
        }

        public string OutrasInformacao3Label
        {
            get { return ""; }
        }

        public string OutrasInformacao3Mascara
        {
            get { return ""; }
        }

        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Código Cedente";
        public string AgenciaMascara => "0000-0";
        public string ContaMascara => "000000000-0";
        public string NossoNumeroMascara => "0000000000";
        public string ConvenioMascara => "";
        public string DescricaoDoCedente => "Cedente";
        public string BancoCodigo => "077";
        public string BancoNumero => "077";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
