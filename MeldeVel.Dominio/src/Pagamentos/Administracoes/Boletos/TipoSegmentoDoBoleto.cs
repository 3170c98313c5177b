namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Code and description of a slip segment.
    /// </summary>
    public class TipoSegmentoDoBoleto
    {
        public int Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
