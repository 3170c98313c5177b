using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote1
{
    /// <summary>
    /// Segmento C do CNAB 240 de pagamentos no padrão FEBRABAN: lido do retorno sem campos próprios.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240SegmentoC
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "C";
        [FieldFixedLength(226)][FieldAlign(AlignMode.Left, ' ')] public string Conteudo;
    }
}
