/*
 * Unmapped description of what a license offers and how its fields are shown. It holds labels and
 * masks for the other-information, branch, account, agreement and NossoNumero fields, and lists of
 * boleto, remittance and return layouts, documents and remittance actions. It also carries bank
 * data, the modality and feature flags. It is the type of
 * ContratoBancarioLicenca.PropriedadeDaLicenca. The constructor creates every list empty, so
 * callers can add to or iterate them at once.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class ContratoBancarioPropriedadeDaLicenca
    {
        public ContratoBancarioPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDeRemessa = new List<KeyValuePair<string, string>>();
        }

        public bool TemOutrasInformacoes { get; set; }
        public string OutrasInformacao1Label { get; set; }
        public string OutrasInformacao2Label { get; set; }
        public string OutrasInformacao1Mascara { get; set; }
        public string OutrasInformacao2Mascara { get; set; }
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        /// <summary>
        /// Documentos and AcoesDeRemessa are lists of key/value pairs rather than dictionaries, so
        /// they keep insertion order and allow repeated keys.
        /// </summary>
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDeRemessa { get; set; }
        public string AgenciaLabel { get; set; }
        public string ContaLabel { get; set; }
        public string ConvenioLabel { get; set; }
        public string AgenciaMascara { get; set; }
        public string ContaMascara { get; set; }
        public string NossoNumeroMascara { get; set; }
        public string ConvenioMascara { get; set; }
        public string NomeDoCedente { get; set; }
        public string BancoCodigo { get; set; }
        public string BancoNumero { get; set; }
        public bool TemSacadorAvalista { get; set; }
        public bool AlterarBeneficiario { get; set; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; set; }
        public bool HabilitaChavePix { get; set; }
        public string OutrasInformacao3Label { get; set; }
        public string OutrasInformacao3Mascara { get; set; }
        public bool NaoHabilitaJurosMes { get; set; }
    }
}
