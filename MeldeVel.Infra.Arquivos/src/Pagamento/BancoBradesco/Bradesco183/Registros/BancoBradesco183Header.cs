using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.Bradesco183.Registros
{
    /// <summary>
    /// Header do arquivo de pagamentos Bradesco de 183 posições: datas de envio e de liquidação
    /// (dd.MM.yyyy) e o número sequencial da remessa.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradesco183Header
    {
        [FieldFixedLength(1)] public string IdentificacaoDoRegistro = "0";
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string DataDeEnvio;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string DataDeLiquidacao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDaRemessa;
        [FieldFixedLength(156)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
    }
}
