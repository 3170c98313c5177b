/*
 * Supplies the labels and input masks for a credit administrator's agreement field and for three
 * optional extra fields, plus its bank code and number.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public interface IPropriedadeAdminCredito
    {
        string BancoCodigo { get; }
        string BancoNumero { get; }
        string ConvenioLabel { get; }
        string ConvenioMascara { get; }
        bool TemOutrasInformacoes { get; }
        string OutrasInformacao1Label { get; }
        string OutrasInformacao1Mascara { get; }
        string OutrasInformacao2Label { get; }
        string OutrasInformacao2Mascara { get; }
        string OutrasInformacao3Label { get; }
        string OutrasInformacao3Mascara { get; }
    }
}
