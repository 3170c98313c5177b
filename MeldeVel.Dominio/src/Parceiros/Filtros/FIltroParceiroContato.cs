namespace MeldeVel.Dominio.Parceiros.Filtros
{
    /// <summary>
    /// Search values for partner contacts; each value left empty adds no filter.
    /// </summary>
    public class FIltroParceiroContato
    {
        public string ParceiroCodigo { get; set; }
        public TipoDeParceiro TipoDeParceiro { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
        public string Celular { get; set; }
    }
}
