namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// A document (slip, payment, statement entry) that an online process sends to a bank API.
    /// </summary>
    public interface IDocumento
    {
    }
}
