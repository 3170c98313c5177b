namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240
{
    /// <summary>
    /// Movement type codes of the Caixa detail segments, written as one digit.
    /// </summary>
    public static class CaixaTipoDeMovimento
    {
        public const int Inclusao = 0;
        public const int Alteracao = 5;
        public const int Exclusao = 9;
    }
}
