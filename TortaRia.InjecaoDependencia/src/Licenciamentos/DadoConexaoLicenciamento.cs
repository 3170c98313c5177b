/*
 * Settable connection, credential, product and installation values that the license validator
 * takes when it checks or initializes a license and when it gets the SLD link.
 */
namespace TortaRia.InjecaoDependencia.Licenciamentos;

public class DadoConexaoLicenciamento
{
    public bool EhHana { get; set; }
    public string NomeBancoDeDados { get; set; }
    public string Servidor { get; set; }
    public string UsuarioDb { get; set; }
    public string SenhaDb { get; set; }
    public string SevidorSld { get; set; }
    public string ProdutoNome { get; set; }
    public string VersaoAddon { get; set; }
    public string NomeDoUsuarioSap { get; set; }
    public string NumeroDaInstalacao { get; set; }
    public string NumeroSistema { get; set; }
    public bool VerificarLicenca { get; set; }
    public string InstanciaNome { get; set; }
}
