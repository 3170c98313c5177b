/*
 * License users response; the public snake_case fields back the PascalCase properties, so both
 * names share the same state.
 */
namespace LicenseControlLib.ApiRequests.Models;

public class RetornoDosUsuariosDaLicenca : RetornoDaLicenca
{
    public bool valida_usuarios;
    public List<string> usuarios;

    public List<string> NomeDeUsuarios { get => usuarios; set => usuarios = value; }
    public bool ValidaUsuarios { get => valida_usuarios; set => valida_usuarios = value; }
}
