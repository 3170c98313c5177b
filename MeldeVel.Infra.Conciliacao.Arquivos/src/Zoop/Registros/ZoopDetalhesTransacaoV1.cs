/*
 * Binds one sale line to fields cut by width, from the one-character record type through the
 * 32-character IdentificadorTransacao. Most values stay text for the reader to interpret; only
 * QuantidadeParcela is parsed to a number here, so "03" becomes 3.
 */
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop.Registros
{
    /// <summary>
    /// Sale record (2): one card transaction. Amounts are zero-padded digit strings with four
    /// implied decimals, read by the reader; Sequencia is not read from the file.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class ZoopDetalhesTransacaoV1
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        /// <summary>
        /// FieldHidden stops FileHelpers from cutting a column for this field, so later positions
        /// are unaffected and the value stays 0 until set in code.
        /// </summary>
        [FieldHidden]
        public int Sequencia;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeParcela;

        /// <summary>
        /// Nineteen digits with four implied decimals: 0000000000000125000 means 125000 / 10000 =
        /// 12.5000.
        /// </summary>
        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorBruto;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NsuAutorizacao;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataTransacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroAutorizacao;

        [FieldFixedLength(2)]
        [FieldTrim(TrimMode.Both)]
        public string MeioCaptura;

        [FieldFixedLength(2)]
        [FieldTrim(TrimMode.Both)]
        public string TipoTransacao;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacao;

        [FieldFixedLength(30)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroTerminal;

        /// <summary>
        /// This field is optional, so a line that ends after NumeroTerminal parses with it left
        /// null.
        /// </summary>
        [FieldFixedLength(32)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string IdentificadorTransacao;
    }
}
