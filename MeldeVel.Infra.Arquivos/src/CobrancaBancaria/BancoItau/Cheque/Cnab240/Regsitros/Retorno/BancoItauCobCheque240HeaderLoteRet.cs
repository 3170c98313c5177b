/*
 * Describes the 240-character lot header line (record type 1) of the cheque return file for
 * FileHelpers, which rejects a line of any other length because of FixedMode.ExactLength. Field
 * order and widths set each value's position in the line, so reordering fields or changing a width
 * moves every field after it.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros.Retorno
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240HeaderLoteRet
	{
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco = "341";

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, ' ')]
        public string TipoOperacao;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoServico;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// This default is used only when the record is written from code; reading a line replaces
        /// it with whatever those three positions hold.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Layout = "010";

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricao;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string Zeros;

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigito;


        /// <summary>
        /// Zeros2 and the five-digit Conta together take the twelve positions that
        /// BancoItauCobCheque240HeaderRet gives to its single Conta field.
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public string Zeros2;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigito;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string DigitoAgenciaEConta;

        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// Kept as text, left-aligned and space-padded, so no numeric check is made on these seven
        /// characters.
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDeposito;

        [FieldFixedLength(131), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

    }
}
