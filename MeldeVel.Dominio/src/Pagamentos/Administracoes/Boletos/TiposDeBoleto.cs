namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Code and description of a slip kind.
    /// </summary>
    public class TiposDeBoleto
    {
        public short Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
