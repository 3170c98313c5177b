namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10
{
    /// <summary>
    /// Status values as literal strings returned by the bank, so comparisons must match this exact
    /// uppercase spelling.
    /// </summary>
    public class StatusItauPixAutomaticoV10
    {
        //CRIADA – com informações mínimas de Recorrência informadas, mas ainda não validada pelo recebedor,
        public const string Criada = "CRIADA";
        //ATIVA – validada pelo recebedor
        public const string Ativa = "ATIVA";
        //CONCLUIDA – chegou ao final da vigência e não possui mais vínculos ativos.
        public const string Concluida = "CONCLUIDA";
        //EXPIRADA – momento em que um pedido de autorização da Recorrência não for respondido pelo devedor em até 24 horas
        public const string Expirada = "EXPIRADA";
        //REJEITADA – recusada pelo recebedor após validação
        public const string Rejeitada = "REJEITADA";
        //CANCELADA – cancelada pelo devedor ou recebedor
        public const string Cancelada = "CANCELADA";
        //PAGA – quando uma Solicitação de Pagamento
        public const string Paga = "PAGA";

    }
}
