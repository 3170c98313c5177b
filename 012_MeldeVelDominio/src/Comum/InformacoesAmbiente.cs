namespace MeldeVel.Dominio.Comum
{
    public class InformacoesAmbiente : IInformacoesAmbiente
    {
        public string NomeMaquina { get; set; }
    }
}
