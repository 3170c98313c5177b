/*
 * Supplies this bank's fixed CNAB 400 billing settings through IPropriedadeDaLicenca: field
 * labels, input masks, bank codes and feature flags. The constructor gives each list property an
 * empty list, so callers can add entries without a null check. It also fixes ModalidadeDeBoleto to
 * NaoDefinido. Every other member returns a constant.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400
{
    public class BancoOuribankCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// ModalidadeDeBoleto has no setter, so this constructor is the only place it can be
        /// assigned.
        /// </summary>
        public BancoOuribankCobPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        /// <summary>
        /// Returns false, so the "outras informações" labels and masks below are exposed but marked
        /// as not in use.
        /// </summary>
        public bool TemOutrasInformacoes { get { return false; } }
        public string OutrasInformacao1Label { get { return "Outras Informaçoes 1"; } }
        public string OutrasInformacao2Label { get { return "Outras Informaçoes 2"; } }
        public string OutrasInformacao1Mascara { get { return ""; } }
        public string OutrasInformacao2Mascara { get { return ""; } }
        public string OutrasInformacao3Label { get { return ""; } }
        public string OutrasInformacao3Mascara { get { return ""; } }
        /// <summary>
        /// These lists have public setters, so callers may replace them as well as fill them.
        /// </summary>
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public string AgenciaLabel { get { return "Agência"; } }
        public string ContaLabel { get { return "Conta corrente"; } }
        public string ConvenioLabel { get { return "Código Cedente"; } }
        public string AgenciaMascara { get { return "00000-0"; } }
        public string ContaMascara { get { return ("0000000-0"); } }
        public string NossoNumeroMascara { get { return "00000000000"; } }
        public string ConvenioMascara { get { return ""; } }

        public string DescricaoDoCedente => "Cedente";
        /// <summary>
        /// BancoCodigo and BancoNumero return the same value.
        /// </summary>
        public string BancoCodigo => "712";
        public string BancoNumero => "712";
        public bool TemSacadorAvalista { get => true; }
        public bool AlterarBeneficiario { get => true; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
