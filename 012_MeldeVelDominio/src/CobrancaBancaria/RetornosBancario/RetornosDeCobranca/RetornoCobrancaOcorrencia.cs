namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public class RetornoCobrancaOcorrencia
    {
    }
}
