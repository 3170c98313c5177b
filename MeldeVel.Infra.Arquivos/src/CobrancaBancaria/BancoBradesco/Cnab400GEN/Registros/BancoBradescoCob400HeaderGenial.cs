using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN.Registros
{
    /// <summary>
    /// Header record, always the first line. The field widths add up to exactly 400:
    /// 1+1+7+2+15+20+30+3+15+6+8+2+7+277+6. Any width change must be balanced by the filler fields,
    /// or the line no longer has 400 columns. Field order is the column order, so fields must not
    /// be reordered.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderGenial
    {
        #region ============================ PROPRIEDADES =======================================

        /// <summary>Código do registro </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistro = "0";

        /// <summary>Código do arquivo(1 REMESSA, 2 RETORNO)</summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoRemessa;

        /// <summary>Literal remessa</summary>
        [FieldFixedLength(7)][FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRemessa;

        /// <summary>Código do serviço</summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoServico;

        /// <summary>Literal serviço</summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        /// <summary>Codigo de identificação de cliente no banco
        ///  - Numérico com 20 posições
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoEmpresa;

        /// <summary>Nome da empresa</summary>
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>Código do banco</summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>Nome do banco</summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')]
        public string NomeBanco;

        /// <summary>Data de gravação na tabela ddmmaa</summary>
        [FieldFixedLength(6)][FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGravacao;

        /// <summary>Brancos</summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>Identificador</summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')]
        public string Identificador = "MX";

        /// <summary>Sequencial da remessa</summary>
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')]
        public string SequencialRemessa;

        /// <summary>Brancos2</summary>
        [FieldFixedLength(277)][FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>Código sequencial do registro</summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;

        #endregion ===========================================================================
    }
}
