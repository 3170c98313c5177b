namespace MeldeVel.Dominio.CobrancaBancaria.Servicos
{
    /// <summary>
    /// Where the service stands with a slip, a DANFE or an XML of a document.
    /// </summary>
    public enum StatusDoServicoEnum
    {
        NaoInformado = 0,
        Pendente = 1,
        Enviado = 2,
        Erro = 3,
        NaoGera = 4
    }
}
