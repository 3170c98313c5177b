using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Registros.Retorno
{
    /// <summary>
    /// Header of the 400-column billing return file: file "2" (return), service "01" (billing), the
    /// company, the bank and the file date.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400HeaderRetornoNT
    {
        /// <summary>
        /// 001-001 Identificação do registro header
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        /// <summary>
        /// 002-002 Identificação do arquivo retorno (2)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string Operacao = "2";

        /// <summary>
        /// 003-009 Literal RETORNO
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRetorno = "RETORNO";

        /// <summary>
        /// 010-011 Código do serviço (01 cobrança)
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico = "01";

        /// <summary>
        /// 012-026 Literal COBRANCA
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico = "COBRANCA";

        /// <summary>
        /// 027-046 Código da empresa no banco
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoEmpresa;

        /// <summary>
        /// 047-076 Razão social da empresa
        /// </summary>
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeEmpresa;

        /// <summary>
        /// 077-079 Número do banco na câmara de compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 080-094 Nome do banco por extenso
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NomeBanco;

        /// <summary>
        /// 095-100 Data da gravação do arquivo
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataGravacao;

        /// <summary>
        /// 101-108 Densidade de gravação
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Densidade;

        /// <summary>
        /// 109-113 Número do aviso bancário
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AvisoBancario;

        /// <summary>
        /// 114-379 Brancos
        /// </summary>
        [FieldFixedLength(266), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 380-385 Data do crédito
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataCredito;

        /// <summary>
        /// 386-394 Brancos
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// 395-400 Número sequencial do registro no arquivo
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
