/*
 * Fixed-length payer detail line holding the inscription type, inscription number and name, two
 * blank fillers and a sequence number. The generator shown never creates it, although the engine
 * registers its type.
 */
using FileHelpers;
// ReSharper disable InconsistentNaming
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF.Registros
{
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe4Sofisa 
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "1";

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoSacado;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string InscricaoSacado;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NomeSacado;

        [FieldFixedLength(64)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        [FieldFixedLength(217)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// Zero-padded on the left, so sequence 7 is written as 000007.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
