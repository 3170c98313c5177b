namespace MeldeVel.UI.Pagamentos
{
    /// <summary>
    /// One document number chosen in FormSelecaoDocumento, as the screens' filters take it.
    /// </summary>
    public class NumeroDocumento
    {
        public int Numero { get; set; }
    }
}
