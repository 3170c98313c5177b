using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop.Registros
{
    /// <summary>
    /// Receivable record (3): one instalment of the sale before it. Amounts are zero-padded digit
    /// strings with four implied decimals, read by the reader; Sequencia is not read from the file.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class ZoopDetalheRecebivelV1
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldHidden]
        public int Sequencia;

        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorLiquido;

        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorBruto;

        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTaxa;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string IdentificadorSplit;

        [FieldFixedLength(30)]
        [FieldTrim(TrimMode.Both)]
        public string IdentificacaoDestinatario;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLancamento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoLancamento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldOptional]
        public string Parcela;
    }
}
