/*
 * Plain user record. Master is true only when SuperUsuario is exactly "Y", so null, "N" or "y" all
 * give false.
 */
namespace MeldeVel.Dominio.Sbo.Usuarios
{
    public class UsuarioSbo
    {
        public int Codigo { get; set; }

        public string Nome { get; set; }

        public string UsuarioCodigo { get; set; }

        public int TamanhoDaFonte { get; set; }

        public string SuperUsuario { get; set; }

        public bool Master => SuperUsuario == "Y";
    }
}
