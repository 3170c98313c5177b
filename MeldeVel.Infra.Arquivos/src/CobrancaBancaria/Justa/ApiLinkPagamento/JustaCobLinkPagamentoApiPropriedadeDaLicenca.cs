/*
 * Fixed license settings for the Justa payment-link layout. JustaCobLinkPagamentoApiLayout creates
 * this object and reads its ModalidadeDeBoleto through it. Labels and masks are constant
 * expression-bodied values, so every read returns the same text. The five lists start empty and
 * have setters, so callers can fill or replace them.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Justa.ApiLinkPagamento
{
    public class JustaCobLinkPagamentoApiPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// The lists are created here so that none starts null. ModalidadeDeBoleto has no setter,
        /// so the Link value set here holds for the object's whole life.
        /// </summary>
        public JustaCobLinkPagamentoApiPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.Link;
        }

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
        public string AgenciaMascara => "0000";
        public string ContaMascara => "";
        public string NossoNumeroMascara => "00000000000";
        public string ConvenioMascara => "";
        public string DescricaoDoCedente => "Cedente";
        /// <summary>
        /// Same value as BancoNumero and as the single bank code listed by
        /// JustaCobLinkPagamentoApiLayout.
        /// </summary>
        public string BancoCodigo => "10004";
        public string BancoNumero => "10004";
        public bool TemSacadorAvalista => false;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
