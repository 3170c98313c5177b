namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    /// <summary>
    /// Code and description of a transfer type.
    /// </summary>
    public class TipoDeTransferencia
    {
        public short Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
