/*
 * Supplies fixed masks, labels and feature flags under bank code "001", shared by
 * BeldeLorCobCheque240Layout and BeldeLorCob240Convenio4Layout, which each create their own
 * instance. Values are constant expression-bodied properties; only the five lists are mutable, and
 * they start empty.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor
{
    /// <summary>
    /// Account masks and labels of the Banco do Brasil billing layouts.
    /// </summary>
    public class BeldeLorCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BeldeLorCobPropriedadeDaLicenca()
        {
            // Starting every list empty spares consumers a null check, unless a caller assigns
            // null through a public setter. Each layout builds a separate instance, so list edits
            // do not carry over between layouts.
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
        }

        public string AgenciaLabel => "Agência";
        public string AgenciaMascara => "0000-0";
        public string BancoCodigo => "001";
        public string BancoNumero => "001";
        public string ContaLabel => "Conta corrente";
        public string ContaMascara => "00000000-0";
        public string ConvenioLabel => "Convênio";
        /// <summary>
        /// ConvenioMascara allows seven digits, while the NumeroConvenio field of
        /// BeldeLorCbr641Convenio6Detalhe1 is twenty wide and right-aligned with zeros, so such a
        /// value is written after thirteen leading zeros.
        /// </summary>
        public string ConvenioMascara => "0000000";
        public string DescricaoDoCedente => "Beneficiário";
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public string NossoNumeroMascara => "0000000000";
        public bool TemOutrasInformacoes => false;
        public string OutrasInformacao1Label => "";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.NaoDefinido;
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
