namespace MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias
{
    public interface ITodasOcorrenciasDoPagamento
    {
    }
}
