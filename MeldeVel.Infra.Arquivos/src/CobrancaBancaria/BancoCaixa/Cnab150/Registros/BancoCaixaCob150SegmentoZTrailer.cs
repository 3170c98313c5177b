using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150.Registros
{
    /// <summary>
    /// Record Z (trailer) of the FEBRABAN 150-column automatic debit file.
    /// </summary>
    [FixedLengthRecord]
    public class BancoCaixaCob150SegmentoZTrailer
    {
        /// <summary>
        /// 001-001 Z.01 Código do registro
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoDoRegistro = "Z";

        /// <summary>
        /// 002-007 Z.02 Total de registros do arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string TotalDeRegistros;

        /// <summary>
        /// 008-024 Z.03 Valor total dos registros do arquivo
        /// </summary>
        [FieldFixedLength(17), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotal;

        /// <summary>
        /// 025-150 Z.04 Reservado para o futuro
        /// </summary>
        [FieldFixedLength(126), FieldAlign(AlignMode.Left, ' ')]
        public string Reservado;
    }
}
