namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Enumeradores
{
    /// <summary>
    /// Contributor identification type of the tax segments (N and W), as the digit the file
    /// carries.
    /// </summary>
    public enum EnumTipoInscriacaoContibuinteBbTributos
    {
        CNPJ = 1,
        CPF = 2,
        NITPISPASEP = 3,
        CEI = 4,
        NB = 6,
        NTitulo = 7,
        DEBCAD = 8,
        REFERENCIA = 9
    }
}
