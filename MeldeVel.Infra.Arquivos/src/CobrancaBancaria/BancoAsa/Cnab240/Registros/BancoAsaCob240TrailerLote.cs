using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    /// <summary>
    /// Batch trailer, record type "5". Widths add up to 240.
    /// </summary>
    [FixedLengthRecord()]
    public class BancoAsaCob240TrailerLote
    {
        /// <summary>
        /// Registro trailer 
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '9')]
        public string TipoDeRegistro = "5";


        /// <summary>
        /// Código do Banco na compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;


        /// <summary>
        /// Must carry the same batch number as the records it closes.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;


        /// <summary>
        /// Left aligned, space-padded filler.
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;


        /// <summary>
        /// Quantidade de Registro dentro do lote
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistroLote;


        /// <summary>
        /// Quantidade de Registro tipo 1 (COBRANÇA SIMPLES)
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaSimples;


        /// <summary>
        /// Valor total dos registros tipo 1 (COBRANÇA SIMPLES)
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaSimples;


        /// <summary>
        /// Quantidade de Registro tipo 7 (CARTEIRA DE CAUÇÃO)
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaVinculada;


        /// <summary>
        /// Valor total dos registros tipo 7 (CARTEIRA DE CAUÇÃO)
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaVinculada;


        /// <summary>
        /// Zero filler. A null value pads to 46 zeros.
        /// </summary>
        [FieldFixedLength(46), FieldAlign(AlignMode.Right, '0')]
        public string Zeros1;


        /// <summary>
        /// Numero do aviso bancário
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string AvisoBancario;


        /// <summary>
        /// The 117 columns of filler close the record at 240.
        /// </summary>
        [FieldFixedLength(117), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos4;
    }
}
