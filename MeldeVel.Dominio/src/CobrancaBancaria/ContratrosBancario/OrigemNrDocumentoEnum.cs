/*
 * Sources for the document number, with fixed values; Padrao is 0 and so the default, and 1 to 4
 * select a custom process, boleto number, NFSe number or serial.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum OrigemNrDocumentoEnum
    {
        [Description("Padrão")]
        Padrao = 0,
        [Description("Usar processo customizado")]
        UsarProcessoCustomizado = 1,
        [Description("Usar número do boleto")]
        UsarNumeroDoBoleto = 2,
        [Description("Usar número da NFSe")]
        UsarNumeroNfse = 3,
        [Description("Usar serial")]
        UsarSerial = 4,
    }
}
