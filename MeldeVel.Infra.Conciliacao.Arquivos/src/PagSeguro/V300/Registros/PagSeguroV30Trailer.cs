/*
 * Maps the trailer line of a PagSeguro V3.00 file with FileHelpers: a 1-character record type, an
 * 11-digit record count and 518 filler characters, 530 in all.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros
{
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguroV30Trailer {

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoRegistro;

        /// <summary>
        /// Right-aligned with zero padding, so a count of 42 is written as 00000000042.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistro;

        [FieldFixedLength(518)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

    }

}
