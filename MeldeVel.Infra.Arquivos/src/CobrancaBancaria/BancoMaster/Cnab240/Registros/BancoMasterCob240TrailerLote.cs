/*
 * Maps the 240-column lot trailer, which totals the lot by wallet. For CobrancaSimples,
 * CobrancaVinculada, CobrancaCaucionada and CobrancaDescontada it pairs a six-column count with a
 * 17-column amount, and each amount goes through TwoDecimalsConverter. The widths add up to 240,
 * ending with record type "5" in column 240.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using TwoDecimalsConverter = MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros
{
    [FixedLengthRecord]
    public class BancoMasterCob240TrailerLote
    {
        #region Properties

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(9)] [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos;

        /// <summary>
        /// Columns 17 to 22. The four count and amount pairs follow in columns 23-45, 46-68, 69-91
        /// and 92-114.
        /// </summary>
        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string QuantidadeRegistroLote;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string QuantidadeTituloCobrancaSimples;

        [FieldFixedLength(17)] [FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaSimples;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string QuantidadeTituloCobrancaVinculada;

        [FieldFixedLength(17)] [FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaVinculada;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string QuantidadeTituloCobrancaCaucionada;

        [FieldFixedLength(17)] [FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaCaucionada;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string QuantidadeTituloCobrancaDescontada;

        [FieldFixedLength(17)] [FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaDescontada;

        /// <summary>
        /// Columns 115 to 122, followed by 117 blanks in columns 123 to 239.
        /// </summary>
        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')] 
        public string AvisoDeLancamento;

        [FieldFixedLength(117)] [FieldAlign(AlignMode.Left, ' ')] 
        public string Brancos4;

        /// <summary>
        /// A one-column value of "5" needs no padding, so the '9' pad character only shows if the
        /// value is empty, which is then written as "9".
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '9')] 
        public string TipoDeRegistro = "5";
        #endregion
    }
}
