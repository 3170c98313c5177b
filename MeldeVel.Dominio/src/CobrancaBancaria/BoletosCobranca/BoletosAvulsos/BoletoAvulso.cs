using System;
using MeldeVel.Infra.Arquivos.Bancos;
using LinqToDB.Mapping;
using Swashbuckle.AspNetCore.Annotations;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos
{
    /// <summary>
    /// The table mapping lists only the members marked Column. The members marked NotColumn
    /// (Status, ValorDocumento and the Combo descriptions) exist only in memory and are never read
    /// from or written to this table. Codigo is the identity key, so the database assigns it on
    /// insert and a caller's value is not kept.
    /// </summary>
    [Table(Name = "IV_IB_BoletoAvulso")]
    public class BoletoAvulso
    {
        /// <summary>
        /// Código do boleto avulso
        /// </summary>
        /// <example>16</example>
        [Column(Name = "Codigo", IsPrimaryKey = true, IsIdentity = true)]
        [SwaggerIgnore]
        public int Codigo { get; set; }

        /// <summary>
        /// Número da parcela do pagamento do contrato
        /// </summary>
        /// <example>16</example>
        [Column]
        public int ParcelaId { get; set; }

        /// <summary>
        /// Data do cadastro do boleto
        /// </summary>
        /// <example>28/12/2022</example>
        [Column]
        public DateTime? Data { get; set; }

        /// <summary>
        /// Status do boleto - pendente ou aprovado.
        /// </summary>
        /// <example>Aprovado (StatusBoletoAvulsoEnum.Aprovado)</example>
        [NotColumn]
        [SwaggerIgnore]
        public StatusBoletoAvulsoEnum Status { get { return (StatusBoletoAvulsoEnum)this.StatusId; } set { this.StatusId = (int)value; } }

        /// <summary>
        /// Código doStatus - pendente ou aprovado
        /// </summary>
        [Column]
        public int StatusId { get; set; }

        /// <summary>
        /// Tipo do Boleto - Se é boleto avulso(BoletoAvulso) ou boleto de Remessa(BoletoContrato)
        /// </summary>
        /// <example>0 ou 1</example>
        [Column]
        [SwaggerIgnore]
        public int TipoId { get; set; }

        /// <summary>
        /// Código do cliente
        /// </summary>
        /// <example>C000888</example>
        [Column]
        public string ParceiroCodigo { get; set; }

        /// <summary>
        /// Nome do cliente
        /// </summary>
        [Column]
        public string ParceiroNome { get; set; }

        /// <summary>
        /// Id do contrato utilizado no cadastro do boleto
        /// </summary>
        /// <example>0 ou 1</example>
        [Column]
        public int ContratoId { get; set; }

        /// <summary>
        /// Descrição no contrato utilizado no cadastro do boleto
        /// </summary>
        /// <example>Remessa 12/08/2021</example>
        [Column]
        [SwaggerIgnore]
        public string ContratoDescricao { get; set; }

        /// <summary>
        /// Id da empresa
        /// </summary>
        [Column]
        public int EmpresaId { get; set; }

        /// <summary>
        /// Descrição do meio de pagamento utilizado na condição de pagamento do pagamento.
        /// </summary>
        /// <example>BOLETO A VISTA</example>
        [Column]
        [SwaggerIgnore]
        public string FormaDePagamento { get; set; }

        /// <summary>
        /// Data de vencimento do boleto
        /// </summary>
        /// <example>28/12/2022</example>
        [Column]
        public DateTime? DataVencimento { get; set; }

        /// <summary>
        /// Valor da parcela no contrato.
        /// </summary>
        /// <example>559.89</example>
        [Column]
        public decimal ValorDaParcela { get; set; }

        /// <summary>
        /// Valor total do boleto.
        /// </summary>
        /// <example>559.89</example>
        [NotColumn]
        [SwaggerIgnore]
        public decimal ValorDocumento => this.ValorDaParcela + this.JurosContratual + this.ValoMulta - this.Desconto;

        /// <summary>
        /// Valor da multa por atraso do boleto
        /// </summary>
        /// <example>0.0</example>
        [Column]
        public decimal ValoMulta { get; set; }

        /// <summary>
        /// Valor do juros do boleto
        /// </summary>
        /// <example>0.0</example>
        [Column]
        public decimal JurosContratual { get; set; }

        /// <summary>
        /// Valor do desconto do boleto
        /// </summary>
        /// <example>0.0</example>
        [Column]
        public decimal Desconto { get; set; }

        /// <summary>
        /// Observções relacionadas ao motivo do cadastro do boleto
        /// </summary>
        /// <example>Teste</example>
        [Column]
        public string Observacoes { get; set; }

        /// <summary>
        /// Log de técnico de erro caso ocorra durante o registro do boleto no banco
        /// </summary>
        /// <example>null</example>
        [Column]
        [SwaggerIgnore]
        public string Log { get; set; }

        /// <summary>
        /// True = caso o boleto tenha dado algum tipo de erro. False = quando não há erros no Boleto
        /// </summary>
        /// <example>False</example>
        [Column]
        [SwaggerIgnore]
        public bool ErroProcessamento { get; set; }

        /// <summary>
        /// Descrição do Status do Boleto sendo ele Pendente de Aprovação ou Aprovado
        /// </summary>
        /// <example>Boleto - Avulso Pendente de Aprovação (null)</example>
        [NotColumn]
        [SwaggerIgnore]
        public string StatusCombo { get; set; }

        /// <summary>
        /// Descrição do tipo do Boleto sendo ele Boleto Avulso ou Boleto de Contrato
        /// </summary>
        /// <example>Boleto - Avulso (null)</example>
        [NotColumn]
        [SwaggerIgnore]
        public string TipoCombo { get; set; }

        /// <summary>
        /// Descrição da empresa
        /// </summary>
        [NotColumn]
        [SwaggerIgnore]
        public string EmpresaCombo { get; set; }

        /// <summary>
        /// Descrição da forma de pagamento em descrição
        /// </summary>
        /// <example>BOLETO A VISTA (null)</example>
        [NotColumn]
        [SwaggerIgnore]
        public string FormaDePagamentoCombo { get; set; }

        /// <summary>
        /// Nosso Número do Boleto gerado
        /// </summary>
        /// <example>null</example>
        [Column]
        public string NossoNumero { get; set; }
    }
}
