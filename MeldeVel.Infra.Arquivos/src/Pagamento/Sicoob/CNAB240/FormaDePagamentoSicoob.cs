namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240
{
    /// <summary>
    /// How the Sicoob lot header says the company pays the lot, as the two digits of the field.
    /// </summary>
    public static class FormaDePagamentoSicoob
    {
        public const string DebitoContaCorrente = "01";
    }
}
