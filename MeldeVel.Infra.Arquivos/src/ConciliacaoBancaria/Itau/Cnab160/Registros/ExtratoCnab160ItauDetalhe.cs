/*
 * A FileHelpers fixed-length record read in declaration order, whose widths add up to the 160
 * columns of a line.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab160.Registros
{
    /// <summary>
    /// One credit of the 160-column credit statement: the account credited, the date
    /// (dd/MM/yyyy), the value and the sender's bank, branch, account and CPF/CNPJ. Columns 22 and
    /// 23 hold the record type, "10" for a credit.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab160ItauDetalhe
    {
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string Zeros;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeControle;
        /// <summary>
        /// The default 10 applies only when writing. When reading, columns 22 and 23 replace it, so
        /// a line of another record type still loads into this class and its type has to be checked
        /// after reading.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeRegistro = "10";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeDocumento;
        /// <summary>
        /// The ten columns keep the date as text with its slashes; it is not converted to a
        /// DateTime here.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string DataDoLancamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoCredito;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoDeOrigem;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaDeOrigem;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')] public string ContaDeOrigem;
        /// <summary>
        /// Fourteen zero-padded digits, so an 11-digit CPF is written with three leading zeros.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string CpfCnpjDoRemetente;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoRemetente;
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Brancos;
    }
}
