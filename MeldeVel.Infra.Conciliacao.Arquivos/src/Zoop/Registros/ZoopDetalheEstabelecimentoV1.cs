using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Zoop.Registros
{
    /// <summary>
    /// Merchant record (1): opens the group of sales and receivables of one merchant. Sequencia is
    /// not read from the file; the reader numbers the records.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class ZoopDetalheEstabelecimentoV1
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldHidden]
        public int Sequencia;

        [FieldFixedLength(30)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string IdentificacaoEstabelecimento;
    }
}
