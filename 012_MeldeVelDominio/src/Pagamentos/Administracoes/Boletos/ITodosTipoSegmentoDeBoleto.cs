namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public interface ITodosTipoSegmentoDeBoleto
    {
    }
}
