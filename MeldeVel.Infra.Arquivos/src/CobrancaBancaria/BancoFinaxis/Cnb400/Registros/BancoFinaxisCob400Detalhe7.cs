/*
 * Describes a fixed-width line of record type "7" whose widths also total 400 characters. It holds
 * an address, a postal code split into a five-digit part and a three-digit suffix, a city and a
 * two-letter state. A 290-column filler follows, then the same account and nosso número block that
 * Detalhe2 carries in columns 367 to 400.
 */
using FileHelpers;

#pragma warning disable 1591
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400.Registros
{
    [FixedLengthRecord]
    public class BancoFinaxisCob400Detalhe7
    {
        #region Fields

        /// <summary>
        /// The default "7" in column 1 marks the line type.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "7";

        [FieldFixedLength(45)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoDoSacadorAvalista;

        /// <summary>
        /// The five columns here and the three in SufixoDoCep together hold the eight postal code
        /// digits that other records keep in a single field.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SufixoDoCep;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Uf;

        /// <summary>
        /// Space filler spanning columns 77 to 366. Its width keeps the trailing account block at
        /// the same offsets as in Detalhe2.
        /// </summary>
        [FieldFixedLength(290)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Reserva;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DigitoContaCorrente;

        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DigitoDoNossoNumero;

        /// <summary>
        /// Last six columns, 395 to 400, zero-padded on the left.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        #endregion Fields
    }
}
