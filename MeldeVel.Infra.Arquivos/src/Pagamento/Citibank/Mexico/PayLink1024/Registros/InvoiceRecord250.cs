/*
 * Maps a 250-character invoice ("VOI") line for FileHelpers. The widths add up to
 * 3+10+15+8+4+75+3+132 = 250, and ExactLength rejects lines of any other length. Type and country
 * fields start with constants, and the rest is filled by the caller.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class InvoiceRecord250
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoRegistro = "VOI";

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroContaCliente;
        
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ReferenciasTransacao;

        /// <summary>
        /// Numbers are padded with zeros on the left to eight digits, so 42 is written as
        /// "00000042".
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroSequencial;
        
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public int SubSequencia;

        [FieldFixedLength(75)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DetalhesDoPagamento;
        
        /// <summary>
        /// The country number defaults to "485". Right alignment only pads shorter values with
        /// zeros.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroPaisCliente = "485";
        
        [FieldFixedLength(132)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
