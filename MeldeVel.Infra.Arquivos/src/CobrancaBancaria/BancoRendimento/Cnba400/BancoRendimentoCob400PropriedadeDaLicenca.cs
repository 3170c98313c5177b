/*
 * Describes the Banco Rendimento CNAB 400 settings for bank 633: screen labels, input masks and
 * feature switches, most as fixed values. The list properties start empty and stay settable, while
 * ModalidadeDeBoleto is get-only and fixed at NaoDefinido by the constructor.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnba400
{
    internal class BancoRendimentoCob400PropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BancoRendimentoCob400PropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        public bool TemOutrasInformacoes => true;
        public string OutrasInformacao1Label => "Operação";
        public string OutrasInformacao2Label => "Código da Moeda";
        /// <summary>
        /// The boleto processor pads or cuts the "Operação" value to these 7 digits when building
        /// the free field.
        /// </summary>
        public string OutrasInformacao1Mascara => "0000000";
        public string OutrasInformacao2Mascara => "0";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";

        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }

        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Convênio / Código Empresa";

        /// <summary>
        /// Only the part before '-' is used when sizing the agency, which gives 4 digits.
        /// </summary>
        public string AgenciaMascara => "0000-0";
        public string ContaMascara => "000000000000-0";
        /// <summary>
        /// Its length of 10 decides how much of a generated nosso número is stored as the account's
        /// last number.
        /// </summary>
        public string NossoNumeroMascara => "0000000000";
        public string ConvenioMascara => "";

        public string DescricaoDoCedente => "Cedente";

        public string BancoCodigo => "633";

        public string BancoNumero => "633";

        public bool TemSacadorAvalista => true;

        public bool AlterarBeneficiario => false;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }

        public bool HabilitaChavePix => false;

        public bool NaoHabilitaJurosMes => false;
    }
}
