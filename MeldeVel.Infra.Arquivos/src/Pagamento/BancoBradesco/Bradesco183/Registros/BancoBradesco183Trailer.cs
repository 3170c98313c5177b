using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.Bradesco183.Registros
{
    /// <summary>
    /// Trailer do arquivo de pagamentos Bradesco de 183 posições, com a quantidade de detalhes.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradesco183Trailer
    {
        [FieldFixedLength(1)] public string IdentificacaoDoRegistro = "9";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeRegistros;
        [FieldFixedLength(176)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
    }
}
