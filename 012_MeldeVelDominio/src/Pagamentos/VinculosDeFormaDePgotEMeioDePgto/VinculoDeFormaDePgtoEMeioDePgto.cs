namespace MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto
{
    public class VinculoDeFormaDePgtoEMeioDePgto
    {
        public string FormaDePagamento { get; set; }
    }
}
