namespace MeldeVel.Dominio.CobrancaBancaria.Servicos
{
    /// <summary>
    /// The service's job that a query of slips or documents is for.
    /// </summary>
    public enum ProcessoDoServicoEnum
    {
        NaoInformado = 0,
        GeracaoDeBoleto = 1,
        EnviarEmail = 2,
        ImprimirBoleto = 3,
        ImprimirDanfe = 4
    }
}
