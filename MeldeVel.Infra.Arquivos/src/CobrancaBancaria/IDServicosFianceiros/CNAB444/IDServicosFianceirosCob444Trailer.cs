using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros.CNAB444
{
    /// <summary>
    /// FileHelpers writes the fields in the order they are declared. The widths add up to the
    /// record length: 1 + 437 + 6 = 444. Reordering the fields or changing a width breaks the fixed
    /// layout.
    /// </summary>
    [FixedLengthRecord()]
    public class IDServicosFianceirosCob444Trailer
    {
        /// <summary>
        /// Record type "9" marks this record as the trailer.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoRegistro = "9";

        [FieldFixedLength(437)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
