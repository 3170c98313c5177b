/*
 * Plain data for one company linked to the analysed subject, with no behaviour. DataDeAtualizacao
 * is nullable, so an absent update date stays null instead of defaulting to DateTime.MinValue.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoParticipacoes
    {
        public string Documento { get; set; }
        public string NomeDaParticipacao { get; set; }
        public string StatusDaEmpresa { get; set; }
        public string CodigoDaPracaDaEmpresa { get; set; }
        public bool IndicatorDeNegativo { get; set; }
        public DateTime? DataDeAtualizacao { get; set; }
        public decimal PercentualTotalDosParticipantes { get; set; }
        public int NumeroDeParticipantes { get; set; }
        public string CidadeDaEmpresa { get; set; }
        public string EstadoDaEmpresa { get; set; }
    }
}
