namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    public class ServicoDeRetornoDeDebitoCc : IServicoDeRetornoDeDebitoCc
    {
    }
}
