namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// This type has no table mapping.
    /// </summary>
    public class GrupoParceiro
    {
        /// <summary>
        /// Código da tabela do grupo do parceiro
        /// </summary>
        public int Codigo { get; set; }
        /// <summary>
        /// Nome do grupo do parceiro
        /// </summary>
        public string Nome { get; set; }
    }
}
