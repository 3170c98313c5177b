using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros
{
    /// <summary>
    /// Segmento Z do CNAB 240 de pagamentos no padrão FEBRABAN: autenticação e protocolo do pagamento no arquivo
    /// de retorno.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240SegmentoZ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int Sequencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "Z";
        [FieldFixedLength(64)][FieldAlign(AlignMode.Left, ' ')] public string AutenticacaoEletronicaDoPagamento;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string AutenticacaoBancariaProtocolo;
        [FieldFixedLength(127)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;

        /// <summary>
        /// Same position as Sequencia, under the name other callers use.
        /// </summary>
        public int NumeroSequencialDoRegistro { get => Sequencia; set => Sequencia = value; }
    }
}
