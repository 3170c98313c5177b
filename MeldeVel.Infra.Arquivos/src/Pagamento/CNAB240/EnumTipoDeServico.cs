namespace MeldeVel.Infra.Arquivos.Pagamento.CNAB240
{
    /// <summary>
    /// Service type of the CNAB 240 lot header; the integer value is what the file carries. Bills
    /// of utilities and taxes share the standard's code 22.
    /// </summary>
    public enum EnumTipoDeServico
    {
        Fornecedores = 20,
        Tributos = 22,
        Concessionarias = 22,
        PagamentoDeContasAguaTelefoneGas = 22,
        Salarios = 30,
        Beneficios = 90,
        Diversos = 98
    }
}
