/*
 * Supplies the fixed labels, input masks and flags that describe this bank's CNAB 400 account
 * setup, and the boleto processor reads these masks to size its fields. Only the five lists and
 * the boleto modality are set in the constructor; every other member returns a constant value.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso.Cnab400
{
    internal class BancoLusoCob400PropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// Every list starts empty and the modality undefined, so callers can add entries without
        /// first creating the lists.
        /// </summary>
        public BancoLusoCob400PropriedadeDaLicenca()
        {
            this.LayoutsDeBoleto = new List<string>();
            this.LayoutsDeRemessa = new List<string>();
            this.LayoutsDeRetorno = new List<string>();
            this.Documentos = new List<KeyValuePair<string, string>>();
            this.AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            this.ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        /// <summary>
        /// Estão habilitadas as outras informações
        /// </summary>
        public bool TemOutrasInformacoes => true;

        /// <summary>
        /// Label da outras informações 1
        /// </summary>
        public string OutrasInformacao1Label => "Operação";

        /// <summary>
        /// Label da outras informações 2
        /// </summary>
        public string OutrasInformacao2Label => "Código da Moeda";

        /// <summary>
        /// Máscara da outras informações 1
        /// </summary>
        public string OutrasInformacao1Mascara => "0000000";

        /// <summary>
        /// Máscara da outras informações 2
        /// </summary>
        public string OutrasInformacao2Mascara => "0";

        /// <summary>
        /// There is no third extra field: its label and mask are both empty.
        /// </summary>
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";

        public List<string> LayoutsDeBoleto { get; set; }

        public List<string> LayoutsDeRemessa { get; set; }

        public List<string> LayoutsDeRetorno { get; set; }

        /// <summary>
        /// Pairs of code and text, filled by callers; the constructor leaves them empty.
        /// </summary>
        public List<KeyValuePair<string, string>> Documentos { get; set; }

        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }

        public string AgenciaLabel => "Agência";

        public string ContaLabel => "Conta corrente";

        public string ConvenioLabel => "Convênio / Código Empresa";

        /// <summary>
        /// Only the 4 digits before the hyphen set the agency width used in the our-number and the
        /// free field.
        /// </summary>
        public string AgenciaMascara => "0000-0";

        public string ContaMascara => "00000000-0";

        /// <summary>
        /// Its 10-character length is what is kept when the last our-number is saved.
        /// </summary>
        public string NossoNumeroMascara => "0000000000";

        public string ConvenioMascara => "";

        public string DescricaoDoCedente => "Cedente";

        /// <summary>
        /// Bank code and bank number carry the same value.
        /// </summary>
        public string BancoCodigo => "600";

        public string BancoNumero => "600";

        public bool TemSacadorAvalista => true;

        public bool AlterarBeneficiario => false;

        /// <summary>
        /// Get-only, so the undefined modality set in the constructor never changes afterward.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
