namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// What a payment forecast stands for when its receipt is sent (Boleto.ClassificacaoId).
    /// </summary>
    public enum ClassificacaoBoleto
    {
        FaturaCliente = 1
    }
}
