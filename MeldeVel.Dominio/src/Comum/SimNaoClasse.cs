namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// Converts SimNaoEnum to the "Y"/"N" text that the SAP tables store.
    /// </summary>
    public static class SimNaoClasse
    {
        public static string ParaSimNaoString(SimNaoEnum valor)
        {
            return valor == SimNaoEnum.Sim ? "Y" : "N";
        }
    }
}
