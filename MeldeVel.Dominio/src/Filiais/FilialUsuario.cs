/*
 * Links a user code to a branch code. ServicoDeFilial.ObterPorUsuario filters branches by these
 * links.
 */
namespace MeldeVel.Dominio.Filiais
{
    public class FilialUsuario
    {
        public string UsuarioCodigo { get; set; }
        public int FilialCodigo { get; set; }
    }
}
