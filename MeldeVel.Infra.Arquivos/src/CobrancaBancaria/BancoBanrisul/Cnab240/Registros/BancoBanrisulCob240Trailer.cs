using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanrisul.Cnab240.Registros
{
    /// <summary>
    /// File trailer (record 9) of the FEBRABAN 240-column billing layout.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBanrisulCob240Trailer
    {
        /// <summary>
        /// 001-003 Código do banco na compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 004-007 Lote de serviço (9999)
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico = "9999";

        /// <summary>
        /// 008-008 Tipo de registro (9 trailer de arquivo)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 009-017 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 018-023 Quantidade de lotes do arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeLote;

        /// <summary>
        /// 024-029 Quantidade de registros do arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRegistro;

        /// <summary>
        /// 030-035 Quantidade de contas para conciliação
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeContasConciliacao;

        /// <summary>
        /// 036-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(205), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
