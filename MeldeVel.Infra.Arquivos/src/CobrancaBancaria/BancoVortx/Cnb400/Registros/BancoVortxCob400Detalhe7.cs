/*
 * Describes a 400-character detail line whose first character is 7. It holds the guarantor's
 * address, CEP, city and state, then a 290-character reserved block. After that come carteira,
 * agência, account with digit, and nosso número with digit. FileHelpers maps the fields in
 * declaration order, so the widths fix every column.
 */
using MeldeVel.Infra.Arquivos.Conversores;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros
{
    [FixedLengthRecord]
    public class BancoVortxCob400Detalhe7
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "7";

        [FieldFixedLength(45)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoDoSacadorAvalista;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CepDoSacadorAvalista;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SufixoDoCepDoSacadorAvalista;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CidadeDoSacadorAvalista;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string UfDoSacadorAvalista;

        /// <summary>
        /// Blank filler at positions 77–366; changing its width moves Carteira and every later
        /// column.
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
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoDaContaCorrente;

        /// <summary>
        /// Positions 383–393, zero-padded; its one-character digit sits at 394 and
        /// SequencialRegistro at 395–400.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoDoNossoNumero;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
