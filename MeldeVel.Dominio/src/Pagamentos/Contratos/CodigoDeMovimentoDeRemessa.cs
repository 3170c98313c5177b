/*
 * Holds one remittance movement code and its text description.
 */
namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public class CodigoDeMovimentoDeRemessa
    {
        public int Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
