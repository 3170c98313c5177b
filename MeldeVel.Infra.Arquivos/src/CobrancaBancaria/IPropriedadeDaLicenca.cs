/*
 * Per-bank layout metadata: display labels and input masks for agência, conta, convênio, nosso
 * número and three extra fields, plus lists of documents, remittance actions and layouts, and
 * feature switches. Only the five list properties are settable; the rest are read-only.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface IPropriedadeDaLicenca
    {
        string AgenciaLabel { get; }
        string AgenciaMascara { get; }
        string BancoCodigo { get; }
        string BancoNumero { get; }
        string ContaLabel { get; }
        string ContaMascara { get; }
        string ConvenioLabel { get; }
        string ConvenioMascara { get; }
        string DescricaoDoCedente { get; }
        /// <summary>
        /// Unlike a Dictionary, key/value pair lists allow duplicate keys and keep insertion order.
        /// </summary>
        List<KeyValuePair<string, string>> Documentos { get; set; }
        List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        List<string> LayoutsDeBoleto { get; set; }
        List<string> LayoutsDeRemessa { get; set; }
        List<string> LayoutsDeRetorno { get; set; }
        string NossoNumeroMascara { get; }
        bool TemOutrasInformacoes { get; }
        string OutrasInformacao1Label { get; }
        string OutrasInformacao1Mascara { get; }
        string OutrasInformacao2Label { get; }
        string OutrasInformacao2Mascara { get; }
        string OutrasInformacao3Label { get; }
        string OutrasInformacao3Mascara { get; }
        bool TemSacadorAvalista { get; }
        bool AlterarBeneficiario { get; }
        ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        bool HabilitaChavePix { get; }
        bool NaoHabilitaJurosMes { get; }
    }
}
