using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore
{
    /// <summary>
    /// Head of the score report: the party queried, the score and its risk band, and who consulted.
    /// </summary>
    public class RelatorioScoreCabecalho
    {
        public int ScoreCodigo { get; set; }
        public string CpfCnpj { get; set; }
        public string ParceiroNome { get; set; }
        public bool PessoaFisica { get; set; }
        public DateTime DataDaConsulta { get; set; }
        public string Protocolo { get; set; }
        public int ScorePonto { get; set; }
        public string Classe { get; set; }
        public int TipoRiscoCredito { get; set; }
        public string RiscoCreditoDescricao { get; set; }
        public string RiscoCreditoObservacao { get; set; }
        public decimal RendaPresumida { get; set; }
        public string CnpjConsultante { get; set; }
    }
}
