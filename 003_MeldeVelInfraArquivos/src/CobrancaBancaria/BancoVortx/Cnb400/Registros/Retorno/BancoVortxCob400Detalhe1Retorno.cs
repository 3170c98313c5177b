using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoVortxCob400Detalhe1Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaOcorrencia;

        /// <summary>
        /// 004-009
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDoCredito;

        /// <summary>
        /// 010-015
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDaOcorrenciaNoBanco;

        /// <summary>
        /// 016-021
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDeVencimentoDoTitulo;

        /// <summary>
        /// 022-034
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 035-035
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDoTituloNoBanco;

        /// <summary>
        /// 036-038
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoCobrador;

        /// <summary>
        /// 039-043
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobranca;

        /// <summary>
        /// 044-068
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDeControleDoParticipante;

        /// <summary>
        /// 069-078
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// 079-088
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string ValorDoTitulo;

        /// <summary>
        /// 089-101
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal AbatimentoConcedido;

        /// <summary>
        /// 102-114
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DescontoConcedido;

        /// <summary>
        /// 115-127
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosDeMora;

        /// <summary>
        /// 128-140
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrosCreditos;

        /// <summary>
        /// 141-153
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DespesasDeCobranca;

        /// <summary>
        /// 154-154
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDaEmpresaBeneficiariaNoBanco;

        /// <summary>
        /// 155-156
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string MotivoDaInstrucaoDeProtesto;

        /// <summary>
        /// 157-166
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string MotivosDeRejeicao;

        /// <summary>
        /// 167-400
        /// </summary>
        [FieldFixedLength(234), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
    }
}
