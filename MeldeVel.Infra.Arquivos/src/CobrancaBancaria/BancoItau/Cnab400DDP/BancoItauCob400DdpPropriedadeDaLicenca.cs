/*
 * Holds the fixed settings that go with this layout: field labels, input masks, the bank code and
 * feature flags. Most members are expression-bodied constants. The five list properties are
 * settable and start out empty. ModalidadeDeBoleto is assigned once in the constructor and cannot
 * be changed afterwards.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400DDP
{
    public class BancoItauCob400DdpPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BancoItauCob400DdpPropriedadeDaLicenca()
        {
            // The lists start empty rather than null, so callers can enumerate or add to them
            // before anything has been assigned.
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            // ModalidadeDeBoleto has no setter, so this assignment is the only value it can ever
            // hold, and the layout's ModalidadeDeBoleto returns it.
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        /// <summary>
        /// Extra information is enabled, but only the first label has text; the second label is a
        /// single space, and the third label and all the masks are empty.
        /// </summary>
        public bool TemOutrasInformacoes => true;


        public string OutrasInformacao1Label => "Código Flash";
        public string OutrasInformacao2Label => " ";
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
        public string AgenciaMascara => "0000";
        /// <summary>
        /// The mask has a dash before its last digit, while the remittance takes the account number
        /// before any '-' and reads the check digit from DigitoVerificadorDaConta.
        /// </summary>
        public string ContaMascara => "00000-0";
        public string NossoNumeroMascara => "00000000";
        public string ConvenioMascara => "";
        public string DescricaoDoCedente => "Cedente";
        /// <summary>
        /// BancoCodigo and BancoNumero are both 341, the same value the layout lists in
        /// CodigosDeBanco.
        /// </summary>
        public string BancoCodigo => "341";
        public string BancoNumero => "341";
        /// <summary>
        /// With TemSacadorAvalista and AlterarBeneficiario both false, these features are turned
        /// off for this layout.
        /// </summary>
        public bool TemSacadorAvalista => false;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => true;
    }
}
