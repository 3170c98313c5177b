/*
 * Carries one slip event from whichever source read it to the code that applies it. Readers fill
 * the properties and append to the three lists, and the consumer reads them; the class has no
 * behavior of its own.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// One event read from a return file, a bank API or a webhook for a slip. Dates are text in
    /// dd/MM/yyyy, as the readers write them.
    /// </summary>
    public class OcorrenciaCobranca
    {
        /// <summary>
        /// Creates the three lists so readers can add motives, credit splits and extra data without
        /// a null check. The card and cheque objects are not created here and stay null until a
        /// reader sets them.
        /// </summary>
        public OcorrenciaCobranca()
        {
            MotivosOcorrencia = new List<MotivoOcorrencia>();
            OcorrenciasRateioCredito = new List<OcorrenciaRateioCredito>();
            DadosOcorrencia = new List<DadoOcorrencia>();
        }

        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string ContaBancaria { get; set; }
        public string Carteira { get; set; }
        public string NossoNumero { get; set; }
        public string NossoNumeroCorrespondente { get; set; }
        public string NumeroControle { get; set; }
        public string NumeroDocumento { get; set; }
        public string OcorrenciaCodigo { get; set; }
        public List<MotivoOcorrencia> MotivosOcorrencia { get; set; }
        /// <summary>
        /// Dates stay as text, so the consumer parses them; a date no reader sets stays null.
        /// </summary>
        public string DataOcorrencia { get; set; }
        public string DataCredito { get; set; }
        public string DataVencimentoTitulo { get; set; }
        public string HistoricoDiario { get; set; }
        public bool Pagamento { get; set; }
        public int ModalidadeId { get; set; }
        public string TipoDeCobranca { get; set; }
        public string TipoDeCobrancaAnterior { get; set; }
        /// <summary>
        /// Amounts are non-nullable decimals that default to zero, so a zero can mean either a real
        /// zero amount or an amount the source never supplied.
        /// </summary>
        public decimal ValorPago { get; set; }
        public decimal ValorCredito { get; set; }
        public decimal ValorAbatimento { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal JurosDoDesconto { get; set; }
        public decimal ValorJurosPago { get; set; }
        public decimal ValorMultaPaga { get; set; }
        public decimal ValorIof { get; set; }
        public decimal ValorTaxaCobranca { get; set; }
        public decimal ValorOutrasDespesas { get; set; }
        public decimal ValorOutrosAcrescimos { get; set; }
        public bool ValoresDescontoDuplicataVemDoLayout { get; set; }
        public bool CancelarAbatimento { get; set; }
        public bool NaoAtualizarDadosCobranca { get; set; }
        public bool AtualizaDataDeVencimento { get; set; }
        public string QrCodePix { get; set; }
        public string LinkUrlPix { get; set; }
        public string TxIdPix { get; set; }
        public bool EhCartao { get; set; }
        public OcorrenciaCobrancaCartao OcorrenciaCobrancaCartao { get; set; }
        public OcorrenciaCheque OcorrenciaCheque { get; set; }
        public List<OcorrenciaRateioCredito> OcorrenciasRateioCredito { get; set; }
        public List<DadoOcorrencia> DadosOcorrencia { get; set; }
    }
}
