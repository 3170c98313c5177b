using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400.Registros.Retorno
{
    /// <summary>
    /// Classe de Header do Arquivo de Retorno Finvest CNAB 400
    /// </summary>
    [FixedLengthRecord]
    public class BancoFinvestCob400HeaderRetorno
    {
        #region 001-001 - Identificação do Registro Header

        /// <summary>
        /// 001-001 - Tipo de Registro - 0
        /// Manual Pág 07 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "0";

        #endregion 001-001 - Identificação do Registro Header

        #region 002-002 - Identificação do Arquivo Retorno

        /// <summary>
        /// 002-002 - Identificação do Arquivo Retorno
        /// Manual Pág 07 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int IdentificacaoDoArquivoRetorno;

        #endregion 002-002 - Identificação do Arquivo Retorno

        #region 003-009 - Literal de Retorno

        /// <summary>
        /// 003-009 - Literal Retorno
        /// Manual Pág 07 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string LiteralRetorno;

        #endregion 003-009 - Literal de Retorno

        #region 010-011 - Código de Serviço

        /// <summary>
        /// 010-011 - Código do Serviço
        /// Manual Pág 07 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoServico;

        #endregion 010-011 - Código de Serviço

        #region 012-026 - Literal de Serviço

        /// <summary>
        /// 012-026 - Literal de Serviço - "COBRANCA"
        /// Manual Pág 07 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string LiteralServico;

        #endregion 012-026 - Literal de Serviço

        #region 027-046 - Código da Empresa

        /// <summary>
        /// 027-046 - Código da Empresa
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaEmpresa;

        #endregion 027-046 - Código da Empresa

        #region 047-076 - Nome da Empresa

        /// <summary>
        /// 047-076 - Nome da Empresa
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        #endregion 047-076 - Nome da Empresa

        #region 077-079 - Código do Banco

        /// <summary>
        /// 077-079 - Código do Banco - 512 (Este código é atribuido pelo Banco)
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, '0')]
        public string CodigoDoBanco = "512";

        #endregion 077-079 - Código do Banco

        #region 080-094 - Nome do Banco

        /// <summary>
        /// 080-094 - Nome do Banco FINVEST
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco = "Banco FINVEST".ToUpper();

        #endregion 080-094 - Nome do Banco

        #region 095-100 - Data de Geração

        /// <summary>
        /// 095-100 - Data de Geração
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, '0')]
        public string DataGeracao;

        #endregion 095-100 - Data de Geração

        #region 101-108 - Densidade de Gravação

        /// <summary>
        /// 101-108 - Densidade de Gravação
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DensidadeGravacao;

        #endregion 101-108 - Densidade de Gravação

        #region 109-113 - Número do Aviso Bancário

        /// <summary>
        /// 109-113 - Número do Aviso Bancário
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroAvisoBancario;

        #endregion 109-113 - Número do Aviso Bancário

        #region 114-379 - Brancos

        /// <summary>
        /// Filler for columns 114-379. This single 266-character field must keep that width so the
        /// credit date lands at column 380.
        /// </summary>
        [FieldFixedLength(266)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos1;

        #endregion 114-379 - Brancos

        #region 380-385 - Data do Crédito

        /// <summary>
        /// Credit date for columns 380-385, kept as the raw 6-character text with no date
        /// conversion.
        /// </summary>
        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] public string DataCredito;

        #endregion 380-385 - Data do Crédito

        #region 386-394 - Brancos

        /// <summary>
        /// Filler for columns 386-394. Its 9 characters keep the sequence number at 395-400, for a
        /// total record width of 400.
        /// </summary>
        [FieldFixedLength(9)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos2;

        #endregion 386-394 - Brancos

        #region 395-400 - Sequencial Arquivo

        /// <summary>
        /// 395-400 - Número Sequencial do Registro no Arquivo.
        /// Manual Pág 07 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        #endregion 395-400 - Sequencial Arquivo
    }
}
