namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240
{
    /// <summary>
    /// Movement type codes of the Sicoob detail segments, written as one digit.
    /// </summary>
    public static class SicoobTipoDeMovimento
    {
        public const int Inclusao = 0;
        public const int Alteracao = 5;
        public const int Exclusao = 9;
    }
}
