using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DAY.Registros
{
    /// <summary>
    /// Detail "4": the electronic invoice of the slip.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe4Daycoval
    {
        /// <summary>
        /// 001-001 Identificação do registro (4 nota fiscal)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeRegistro = "4";

        /// <summary>
        /// 002-016 Número da nota fiscal
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NotaFiscal;

        /// <summary>
        /// 017-029 Valor da nota fiscal
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNota;

        /// <summary>
        /// 030-035 Data de emissão da nota fiscal
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 036-079 Chave de acesso da nota fiscal eletrônica
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveAcesso;

        /// <summary>
        /// 080-394 Brancos
        /// </summary>
        [FieldFixedLength(315), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
