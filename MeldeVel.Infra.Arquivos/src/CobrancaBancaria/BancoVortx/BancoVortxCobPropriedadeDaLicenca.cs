/*
 * Supplies fixed settings for the Vortx bank with code "310": field labels and input masks, flags
 * for sacador avalista, beneficiary change, PIX key and monthly interest, and empty
 * extra-information fields. The layout and favorites lists start empty and have public setters, so
 * callers fill them. ModalidadeDeBoleto is get-only and stays NaoDefinido as set in the
 * constructor.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    /// <summary>
    /// Classe que retorna os dados específicos do banco Vortx.
    /// </summary>
    public class BancoVortxCobPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BancoVortxCobPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }
        #region Outras Informações
        /// <summary>
        /// Because TemOutrasInformacoes is false, the three extra-information labels and masks are
        /// all empty strings.
        /// </summary>
        public bool TemOutrasInformacoes => false;
        public string OutrasInformacao1Label => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";
        #endregion

        #region Layouts habilitados
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        #endregion

        #region Favoritos
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        #endregion

        #region Legendas

        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Conta Grafeno";
        /// <summary>
        /// Masks use 0 for each digit and put a hyphen before the check digit. The nosso número
        /// mask has 11 digits, matching TamanhoDoNossoNumero in the boleto processor.
        /// </summary>
        public string AgenciaMascara => "00000-0";
        public string ContaMascara => "0000000-0";
        public string NossoNumeroMascara => "00000000000";
        public string ConvenioMascara => "";
        public string DescricaoDoCedente => "Beneficiário";
        #endregion

        #region Configurações do Banco
        /// <summary>
        /// Code and number hold the same value, "310".
        /// </summary>
        public string BancoCodigo => "310";
        public string BancoNumero => "310";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        #endregion

        public bool HabilitaChavePix => false;

        public bool NaoHabilitaJurosMes => false;
    }
}
