namespace MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos
{
    /// <summary>
    /// Persistence of the card terminals. The programs register it; no file of theirs reads
    /// terminals through it yet, so it declares no member.
    /// </summary>
    public interface ITodosOsEquipementoDeCartao
    {
    }
}
