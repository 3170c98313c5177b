using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento C do CNAB 240 de pagamentos do Banco do Brasil: lido do retorno sem campos próprios.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBrasilPag240PixSegmentoC
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "001";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "C";
        [FieldFixedLength(226)][FieldAlign(AlignMode.Left, ' ')] public string Conteudo;
    }
}
