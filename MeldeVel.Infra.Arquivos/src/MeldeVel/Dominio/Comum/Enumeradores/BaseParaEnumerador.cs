namespace MeldeVel.Dominio.Comum.Enumeradores
{
    /// <summary>
    /// One value of an enumerator with the description shown for it in lists.
    /// </summary>
    public class BaseParaEnumerador<T>
    {
        public T ID { get; set; }
        public string Description { get; set; }
    }
}
