/*
 * Defines Banco Votorantim's CNAB 240 lot trailer record, with record type "5", for FileHelpers,
 * which reads and writes the fields in declaration order at fixed widths that add up to 240
 * characters. Right-aligned fields are padded with '0' on the left, and left-aligned ones with
 * spaces on the right. All fields are strings, so counts and amounts are assigned as already
 * formatted digits.
 */
using FileHelpers;

#pragma warning disable 1591

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVotorantim.Cnab240.Registros
{
    [FixedLengthRecord()]
    public class BancoVotorantimCob240TrailerLote
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '9')]
        public string TipoDeRegistro = "5";

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistroLote;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaSimples;

        /// <summary>
        /// Each carteira block pairs a 6-digit title count with a 17-character total.
        /// </summary>
        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTituloCarteiraSimples;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaVinculada;

        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTituloCarteiraVinculada;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaGarantia;

        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCarteiraGarantia;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaDescontada;

        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTituloCarteiraDescontada;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroAvisoLancamento;

        /// <summary>
        /// Blank filler that completes the 240 columns.
        /// </summary>
        [FieldFixedLength(117)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;
    }
}
