/*
 * Supplies the fixed form metadata for the 001 agreement layout: labels and input masks for
 * agency, account, agreement and our-number fields, labels for extra inputs, and feature flags.
 * The list properties start empty and stay settable so callers can fill them later.
 * ModalidadeDeBoleto is get-only and is fixed to NaoDefinido by the constructor.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio6
{
    public class BeldeLorCbr641Convenio6PropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BeldeLorCbr641Convenio6PropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        /// <summary>
        /// Enables the extra inputs. The first is three digits under mask "000", the second has a
        /// label but no mask, and the third is blank in both.
        /// </summary>
        public bool TemOutrasInformacoes => true;

        public string OutrasInformacao1Label => "Variação da Carteira";

        public string OutrasInformacao2Label => "Cobrança do Cedente";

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

        public string ConvenioLabel => "Convênio";

        /// <summary>
        /// Agency and account masks end with a hyphen and a check character, for example 0000-A and
        /// 00000000-A.
        /// </summary>
        public string AgenciaMascara => "0000-A";

        public string ContaMascara => "00000000-A";

        /// <summary>
        /// The our-number mask allows five digits, while the agreement mask below allows six.
        /// </summary>
        public string NossoNumeroMascara => "00000";

        public string ConvenioMascara => "000000";

        public string DescricaoDoCedente => "Cedente";

        public string BancoCodigo => "001";

        public string BancoNumero => "001";

        public bool TemSacadorAvalista => true;

        public bool AlterarBeneficiario => true;

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }

        /// <summary>
        /// PIX key entry is switched off for this layout.
        /// </summary>
        public bool HabilitaChavePix => false;

        public bool NaoHabilitaJurosMes => false;
    }
}
