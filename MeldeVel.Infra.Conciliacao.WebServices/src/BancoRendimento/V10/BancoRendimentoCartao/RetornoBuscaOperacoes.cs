namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10.BancoRendimentoCartao
{
    /// <summary>
    /// Answer of the card service's BuscaOperacoes operation: whether the query succeeded, the
    /// service's message and the operations of the account in the period.
    /// </summary>
    public class RetornoBuscaOperacoes
    {
        public bool Sucesso { get; set; }
        public string Mensagem { get; set; }
        public RegistroGridViewGerenciador[] Operacoes { get; set; } = new RegistroGridViewGerenciador[0];
    }
}
