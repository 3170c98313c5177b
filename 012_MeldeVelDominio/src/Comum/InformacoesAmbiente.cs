using InventApp.Client.ServicesConnection;

namespace MeldeVel.Dominio.Comum
{
    public class InformacoesAmbiente : IInformacoesAmbiente
    {
        public string NomeMaquina { get; set; }
        public Service ServicoDeConexao { get; set; }
    }
}
