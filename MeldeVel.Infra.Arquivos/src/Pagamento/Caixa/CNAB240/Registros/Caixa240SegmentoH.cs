using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros
{
    /// <summary>
    /// Segmento H do CNAB 240 da Caixa: complemento do título lido do retorno sem campos próprios.
    /// </summary>
    [FixedLengthRecord]
    public class Caixa240SegmentoH
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "104";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "H";
        [FieldFixedLength(226)][FieldAlign(AlignMode.Left, ' ')] public string Conteudo;
    }
}
