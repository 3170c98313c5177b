/*
 * Describes the Santander CNAB 400 layout as fixed settings: labels and input masks for agency,
 * account, covenant and three extra fields, the bank code 033, and feature flags. Nearly every
 * value is a get-only property with an initializer, so all instances report the same settings.
 * Only the five lists can be replaced after construction.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL
{
  public class BancoSantanderCob400PropriedadeDaLicencaSyverel : IPropriedadeDaLicenca
  {
    /// <summary>
    /// Starts every list empty rather than null, so callers can enumerate or add to them at once.
    /// ModalidadeDeBoleto has no setter, so the NaoDefinido set here is the value every instance
    /// keeps.
    /// </summary>
    public BancoSantanderCob400PropriedadeDaLicencaSyverel()
    {
      LayoutsDeBoleto = new List<string>();
      LayoutsDeRemessa = new List<string>();
      LayoutsDeRetorno = new List<string>();
      Documentos = new List<KeyValuePair<string, string>>();
      AcoesDaRemessa = new List<KeyValuePair<string, string>>();
      ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
    }

    public bool TemOutrasInformacoes { get; } = true;

    public string OutrasInformacao1Label { get; } = "Codigo de Transmissão";
    public string OutrasInformacao2Label { get; } = "Modalidade da Carteira";
    public string OutrasInformacao1Mascara { get; } = "";
    public string OutrasInformacao2Mascara { get; } = "000";
    public string OutrasInformacao3Label { get; } = "Código do Beneficiário";
    public string OutrasInformacao3Mascara { get; } = "0000000";

    public List<string> LayoutsDeBoleto { get; set; }
    public List<string> LayoutsDeRemessa { get; set; }
    public List<string> LayoutsDeRetorno { get; set; }
    public List<KeyValuePair<string, string>> Documentos { get; set; }
    public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }

    public string AgenciaLabel { get; } = "Agência";
    public string ContaLabel { get; } = "Conta corrente";
    public string ConvenioLabel { get; } = "PSK (Código do Cliente)";
    public string AgenciaMascara { get; } = "0000-0";
    public string ContaMascara { get; } = "0000000-0";
    public string NossoNumeroMascara { get; } = "00000000000";
    public string ConvenioMascara { get; } = "0000000";
    public string DescricaoDoCedente { get; } = "Cedente";
    /// <summary>
    /// BancoCodigo and BancoNumero both hold 033, the same code the remessa writer puts into its
    /// header and detail records.
    /// </summary>
    public string BancoCodigo { get; } = "033";
    public string BancoNumero { get; } = "033";
    public bool TemSacadorAvalista { get; } = true;
    public bool AlterarBeneficiario { get; } = true;
    public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
    public bool HabilitaChavePix { get; } = false;
    public bool NaoHabilitaJurosMes { get; } = false;
  }
}
