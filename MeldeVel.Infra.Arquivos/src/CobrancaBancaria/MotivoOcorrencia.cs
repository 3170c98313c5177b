namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// A reason code of an occurrence with the bank's description of it.
    /// </summary>
    public class MotivoOcorrencia
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
