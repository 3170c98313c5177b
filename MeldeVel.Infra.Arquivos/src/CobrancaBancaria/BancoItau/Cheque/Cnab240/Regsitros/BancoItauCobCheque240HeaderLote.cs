/*
 * Describes the batch header record (record type 1) that follows the file header in a remittance
 * file, as a 240-character fixed-width FileHelpers line. It repeats the file header's
 * identification block (inscription, agreement, branch, account), with fields at the same widths.
 * The record ends with deposit-specific fields and a layout code. Bank code, record type and
 * layout are preset. Every other field starts null.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros
{
    /// <summary>
    /// As in the file header, ExactLength requires a line of exactly 240 characters when reading.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]

    public class BancoItauCobCheque240HeaderLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Banco = "341";
        /// <summary>
        /// Must match the LoteDeServico of the detail segments belonging to this batch.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        /// <summary>
        /// Right-aligned with spaces rather than zeros, so an unset or short value is padded with
        /// blanks.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, ' ')] public string TipoOperacao;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoServico;
        /// <summary>
        /// A two-character code that is left-aligned with spaces, so one character is followed by a
        /// blank.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FormaLancamento;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricao;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Convenio;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string Zeros;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public string Zeros2;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string DigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDeposito;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string AgOrgaoRemetente;
        /// <summary>
        /// The 125-character blank run keeps the fields after it at their fixed positions, so its
        /// width must change whenever another width does.
        /// </summary>
        [FieldFixedLength(125)][FieldAlign(AlignMode.Left, ' ')] public string Brancos4;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeposito;
        /// <summary>
        /// Differs from the file header's "040". Each record type carries its own layout code.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Layout = "030";
    }
}
