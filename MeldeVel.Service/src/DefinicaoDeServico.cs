namespace MeldeVel.Service;

/// <summary>
/// Registration data of one job of the service: the Windows service name, the class that runs it,
/// the command that selects it, its display name and the service it depends on.
/// </summary>
public class DefinicaoDeServico
{
    public string NomeDoServico { get; set; } = string.Empty;
    public Type ClasseDoServico { get; set; }
    public string Commando { get; set; } = string.Empty;
    public string NomeDeExibicao { get; set; } = string.Empty;
    public string ServicoDependencia { get; set; }
}
