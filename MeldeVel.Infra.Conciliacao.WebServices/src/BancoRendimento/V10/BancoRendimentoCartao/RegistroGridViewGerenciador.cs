namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10.BancoRendimentoCartao
{
    /// <summary>
    /// One operation of the card service: its id, status, dates (effective and credit, dd/MM/yyyy
    /// with or without time), installments, account, brand, total and net amounts.
    /// </summary>
    public class RegistroGridViewGerenciador
    {
        public long Id { get; set; }
        public StatusOperacao Status { get; set; }
        public string DataHoraEfetivacao { get; set; }
        public string DataCreditoDeposito { get; set; }
        public string Parcelas { get; set; }
        public string Conta { get; set; }
        public string Bandeira { get; set; }
        public decimal ValorTotal { get; set; }
        public string ValorTotalPagar { get; set; }
        public string ValorTCR { get; set; }
    }
}
