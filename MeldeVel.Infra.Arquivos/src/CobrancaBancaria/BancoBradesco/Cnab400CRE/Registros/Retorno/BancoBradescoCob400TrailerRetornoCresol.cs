using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CRE.Registros.Retorno
{
    /// <summary>
    /// Trailer of the 400-column billing return file, with the count and total of the slips.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400TrailerRetornoCresol
    {
        /// <summary>
        /// 001-001 Identificação do registro trailer
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// 002-002 Identificação do retorno
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoRetorno = "2";

        /// <summary>
        /// 003-004 Identificação do tipo de registro
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistroServico = "01";

        /// <summary>
        /// 005-007 Código do banco
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 008-017 Brancos
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 018-025 Quantidade de títulos em cobrança
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTitulos;

        /// <summary>
        /// 026-039 Valor total em cobrança
        /// </summary>
        [FieldFixedLength(14), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotal;

        /// <summary>
        /// 040-047 Número do aviso bancário
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string AvisoBancario;

        /// <summary>
        /// 048-394 Brancos
        /// </summary>
        [FieldFixedLength(347), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
