/*
 * Settings for paying slips in a batch: payment date, contract as object, code and combo text,
 * form item, project restriction, and two choices about the branch's default contract and
 * suggested due dates.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public class ParametroParaBoletoEmLote
    {
        public DateTime DataDoPagamento { get; set; }
        public MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento Contrato { get; set; }
        public int ContratoCodigo { get; set; }
        public string ContratoCombo { get; set; }
        public int ItemDeFormulario { get; set; }
        public bool PagarNoContratoPadraoDaFilial { get; set; }
        public string Projeto { get; set; }
        public bool RestringirProjeto { get; set; }
        public bool SugerirVencimentoComoDataDePagamento { get; set; }
    }
}
