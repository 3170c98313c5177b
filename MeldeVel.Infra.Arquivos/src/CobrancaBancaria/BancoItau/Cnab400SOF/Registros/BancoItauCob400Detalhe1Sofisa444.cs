/*
 * Variant of the main detail line used when the document asks for a fiscal note entry; it adds a
 * 44-column note key to the inherited fields.
 */
using FileHelpers;

// ReSharper disable InconsistentNaming
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF.Registros
{
    [FixedLengthRecord, IgnoreFirst(1)]
    public class BancoItauCob400Detalhe1Sofisa444 : BancoItauCob400Detalhe1Sofisa
    {
        [FieldFixedLength(44)]
        public string ChaveNfe;
    }
}
