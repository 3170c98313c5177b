/*
 * Maps one 400-column type 3 detail line of the CNAB 400 billing file through FileHelpers, which
 * reads and writes the fields in declaration order, so the order and widths of the fields fix
 * every column. After 43 leading columns come three receiver blocks of 117 columns each
 * (3+5+1+12+1+15+40+37+3), then the 6-digit sequence number.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400.Registros
{
    /// <summary>
    /// Type 3 detail holding split-payment data for up to three receivers; widths total 400 and the
    /// type digit "3" sits in the first column.
    /// </summary>
    [FixedLengthRecord]
    public class BancoArttaCob400Detalhe3
    {
        /// <summary>
        /// First column of the line, the "3" a line is picked as this type by.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificadorDoRegistro = "3";

        /// <summary>
        /// Columns 2-17. Fields aligned right with '0' are left-padded with zeros when shorter than
        /// their width, while fields aligned left with ' ' are right-padded with spaces.
        /// </summary>
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EmpresaBeneficiariaBanco;

        /// <summary>
        /// Columns 18-29, padded with trailing spaces.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoTituloNoBanco;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoCalculoRateio;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoValorInformado;

        /// <summary>
        /// Columns 32-43 are blank filler. The first receiver block starts right after, at column
        /// 44.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// The first receiver block runs from column 44 to 160: bank 44-46, agency 47-51 and its
        /// digit, account 53-64 and its digit, percentage 66-80, name 81-120, then filler.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBancoPrimeiroRecebedor;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoAgenciaPrimeiroRecebedor;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoAgenciaPrimeiroRecebedor;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrentePrimeiroRecebedor;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoContaPrimeiroRecebedor;

        /// <summary>
        /// Fifteen digits with two implied decimals, so "000000000005000" reads as 50.00.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal PercentualRateioPrimeiroRecebedor;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string RazaoSocialPrimeiroRecebedor;

        [FieldFixedLength(37)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// Columns 158-160 are zero filler that closes the first receiver block.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros1;

        /// <summary>
        /// The second receiver block runs from column 161 to 277, with the same field widths and
        /// order as the first block.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBancoSegundoRecebedor;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoAgenciaSegundoRecebedor;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoAgenciaSegundoRecebedor;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteSegundoRecebedor;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoContaSegundoRecebedor;

        /// <summary>
        /// Uses the same fifteen-digit, two-implied-decimal encoding as the first receiver's
        /// percentage.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal PercentualRateioSegundoRecebedor;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string RazaoSocialSegundoRecebedor;

        [FieldFixedLength(37)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros2;

        /// <summary>
        /// The third receiver block runs from column 278 to 394, again with the same widths as the
        /// first block.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBancoTerceiroRecebedor;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoAgenciaTerceiroRecebedor;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoAgenciaTerceiroRecebedor;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrenteTerceiroRecebedor;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DigitoContaTerceiroRecebedor;

        /// <summary>
        /// Uses the same two-decimal encoding as the other receivers' percentages.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal PercentualRateioTerceiroRecebedor;

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string RazaoSocialTerceiroRecebedor;

        [FieldFixedLength(37)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos4;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Zeros3;

        /// <summary>
        /// Columns 395-400 end the line; a value such as "7" is written zero-padded as "000007".
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencialRegistro;
    }
}
