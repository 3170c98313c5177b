namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros
{
    /// <summary>
    /// Options of the document queries of the Service Layer partner repository.
    /// </summary>
    public class ConfiguracaoDaConsultaDeParceiros
    {
        public bool UsarCnpjRaizNoDda { get; set; }
    }
}
