using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros.Retorno
{
    /// <summary>
    /// A type-1 detail of a 400-column return file, with the fields the reader takes at the positions
    /// of the CNAB 400 return detail of the sibling layouts (the beneficiary's identification and the
    /// control number where the remittance's detail puts them).
    /// </summary>
    [FixedLengthRecord]
    public class BancoVortxCob400Detalhe1Retorno
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-020
        /// </summary>
        [FieldFixedLength(19), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado002A020;

        /// <summary>
        /// 021-037
        /// </summary>
        [FieldFixedLength(17), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaEmpresaBeneficiariaNoBanco;

        /// <summary>
        /// 038-062
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDeControleDoParticipante;

        /// <summary>
        /// 063-070
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado063A070;

        /// <summary>
        /// 071-082
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDoTituloNoBanco;

        /// <summary>
        /// 083-108
        /// </summary>
        [FieldFixedLength(26), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado083A108;

        /// <summary>
        /// 109-110
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDaOcorrencia;

        /// <summary>
        /// 111-116
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDaOcorrenciaNoBanco;

        /// <summary>
        /// 117-126
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoDocumento;

        /// <summary>
        /// 127-146
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado127A146;

        /// <summary>
        /// 147-152
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDeVencimentoDoTitulo;

        /// <summary>
        /// 153-165
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 166-168
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoCobrador;

        /// <summary>
        /// 169-173
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobranca;

        /// <summary>
        /// 174-175
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado174A175;

        /// <summary>
        /// 176-188
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DespesasDeCobranca;

        /// <summary>
        /// 189-227
        /// </summary>
        [FieldFixedLength(39), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado189A227;

        /// <summary>
        /// 228-240
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal AbatimentoConcedido;

        /// <summary>
        /// 241-253
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal DescontoConcedido;

        /// <summary>
        /// 254-266
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;

        /// <summary>
        /// 267-279
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal JurosDeMora;

        /// <summary>
        /// 280-292
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrosCreditos;

        /// <summary>
        /// 293-294
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado293A294;

        /// <summary>
        /// 295-295
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string MotivoDaInstrucaoDeProtesto;

        /// <summary>
        /// 296-301
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataDoCredito;

        /// <summary>
        /// 302-318
        /// </summary>
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado302A318;

        /// <summary>
        /// 319-328
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string MotivosDeRejeicao;

        /// <summary>
        /// 329-400
        /// </summary>
        [FieldFixedLength(72), FieldAlign(AlignMode.Left, ' ')]
        public string NaoUtilizado329A400;
    }
}
