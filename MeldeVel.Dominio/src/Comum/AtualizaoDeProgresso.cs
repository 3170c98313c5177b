namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// How often a long run reports its progress.
    /// </summary>
    public static class AtualizaoDeProgresso
    {
        /// <summary>
        /// Above this many items a run reports progress only every this many items; at or below
        /// it, every item is reported.
        /// </summary>
        public static int ObterLimiteAtualizacaoProgresso() => 100;
    }
}
