using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// One title the credit bureau answered for in a retorno, with what was asked, what happened
    /// and where it stands here. The motive and errors are not mapped; the service loads them by
    /// OcorrenciaId.
    /// </summary>
    [Table(Name = "IV_IB_AdministracaoDeCreditoRetornoOcorrencia")]
    public class AdminCreditoRetornoOcorrencia
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public int RetornoId { get; set; }
        [Column] public int StatusId { get; set; }
        [NotColumn]
        public AdminCreditoStatusEnum StatusEnum
        {
            get { return (AdminCreditoStatusEnum)StatusId; }
            set { StatusId = (int)value; }
        }
        [Column] public string CodigoOperacao { get; set; }
        [Column] public DateTime DataOcorrencia { get; set; }
        [Column] public DateTime? DataCompromisso { get; set; }
        [Column] public DateTime? DataVencimento { get; set; }
        [Column] public DateTime? DataEmissao { get; set; }
        [Column] public DateTime? DataTerminoContrato { get; set; }
        [Column] public int BoletoId { get; set; }
        [Column] public decimal ValorCompromisso { get; set; }
        [Column] public bool Identificado { get; set; }
        [Column] public bool Processado { get; set; }
        [Column] public string ParceiroCodigo { get; set; }
        [Column] public string ParceiroNome { get; set; }
        [Column] public string OcorrenciaCodigo { get; set; }
        [Column] public string OcorrenciaNome { get; set; }
        [Column] public string ErroCodigo { get; set; }
        [Column] public string LogDoProcessamento { get; set; }
        [Column] public int DepositoId { get; set; }
        [Column] public string NossoNumero { get; set; }
        [Column] public string DocumentoId { get; set; }
        [Column] public string CodigoNaturesa { get; set; }
        [Column] public string SerialDaNf { get; set; }
        [Column] public string InscricaoSacado { get; set; }
        [Column] public int ParcelaId { get; set; }
        [Column] public string ReservadoSerasa1 { get; set; }
        [Column] public string ReservadoSerasa2 { get; set; }
        [Column] public string ReservadoSerasa3 { get; set; }
        /// <summary>
        /// Whether the bureau's file says the title was paid; read from the file only.
        /// </summary>
        [NotColumn] public bool Pago { get; set; }

        [NotColumn] public AdminCreditoRetornoOcorrenciaMotivo Motivo { get; set; }
        [NotColumn] public List<AdminCreditoRetornoErro> ErrosRetorno { get; set; } = new List<AdminCreditoRetornoErro>();
    }
}
