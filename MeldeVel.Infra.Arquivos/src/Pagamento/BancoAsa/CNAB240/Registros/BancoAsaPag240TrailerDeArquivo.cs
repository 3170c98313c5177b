using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros
{
    /// <summary>
    /// Trailer de arquivo do CNAB 240 de pagamentos do Banco ASA: a última linha, com a quantidade de lotes
    /// e de registros do arquivo.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAsaPag240TrailerDeArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "594";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico = 9999;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "9";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeLotesDoArquivo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeRegistrosDoArquivo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeDeContasParaConciliacao;
        [FieldFixedLength(205)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
