using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240Deb.Registros
{
    /// <summary>
    /// Batch trailer (record 5) of the FEBRABAN 240-column billing layout.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob240DebTrailerLote
    {
        /// <summary>
        /// 001-003 Código do banco na compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 004-007 Lote de serviço
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        /// <summary>
        /// 008-008 Tipo de registro (5 trailer de lote)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "5";

        /// <summary>
        /// 009-017 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 018-023 Quantidade de registros do lote
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistroLote;

        /// <summary>
        /// 024-029 Quantidade de títulos em cobrança simples
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaSimples;

        /// <summary>
        /// 030-046 Valor total dos títulos em cobrança simples
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal TotalDeDebitos;

        /// <summary>
        /// 047-052 Quantidade de títulos em cobrança vinculada
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaVinculada;

        /// <summary>
        /// 053-069 Valor total dos títulos em cobrança vinculada
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaVinculada;

        /// <summary>
        /// 070-075 Quantidade de títulos em cobrança caucionada
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaCaucionada;

        /// <summary>
        /// 076-092 Valor total dos títulos em cobrança caucionada
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaCaucionada;

        /// <summary>
        /// 093-098 Quantidade de títulos em cobrança descontada
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloCobrancaDescontada;

        /// <summary>
        /// 099-115 Valor total dos títulos em cobrança descontada
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTituloCobrancaDescontada;

        /// <summary>
        /// 116-123 Número do aviso de lançamento
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')]
        public string AvisoBancario;

        /// <summary>
        /// 124-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(117), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
