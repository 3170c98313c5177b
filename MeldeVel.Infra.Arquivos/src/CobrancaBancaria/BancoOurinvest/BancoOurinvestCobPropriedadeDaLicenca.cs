/*
 * Supplies the fixed labels, input masks and feature flags for bank code 712, along with layout,
 * document and remittance-action lists that start empty for callers to fill. The boleto processor
 * reads the agency, account and nosso número masks to size barcode fields, so changing a mask's
 * digit count changes the barcode.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest
{
    public class BancoOurinvestCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BancoOurinvestCobPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            // ModalidadeDeBoleto has only a getter, so the NaoDefinido value set here stays fixed
            // for the instance's lifetime.
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        public bool TemOutrasInformacoes => false;

        public string OutrasInformacao1Label => "Outras Informaçoes 1";

        public string OutrasInformacao2Label => "Outras Informaçoes 2";

        public string OutrasInformacao1Mascara => "";

        public string OutrasInformacao2Mascara => "";

        public string OutrasInformacao3Label => "";

        public string OutrasInformacao3Mascara => "";

        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa{ get; set; }

        public string AgenciaLabel => "Agência";

        public string ContaLabel => "Conta corrente";

        public string ConvenioLabel => "Código Cedente";

        /// <summary>
        /// Six digits once symbols are removed. The processor uses that count minus one (5) as the
        /// agency width before cutting the agency to four digits.
        /// </summary>
        public string AgenciaMascara => "00000-0";

        /// <summary>
        /// Eight digits without symbols, minus one, gives the 7-digit account in the barcode free
        /// field.
        /// </summary>
        public string ContaMascara => "0000000-0";

        /// <summary>
        /// These 11 digits size the nosso número in the free field and cut the account's last
        /// number. They also mark where the check digit is split off for printing.
        /// </summary>
        public string NossoNumeroMascara => "00000000000";

        public string ConvenioMascara => "";

        public string DescricaoDoCedente => "Cedente";

        public string BancoCodigo => "712";
        public string BancoNumero => "712";

        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;


        public bool NaoHabilitaJurosMes => false;
    }


}
