/*
 * Creates a partner contact for tests with a name and an authorized CNPJ/CPF, which defaults to an
 * empty string rather than null.
 */
using MeldeVel.Dominio.Parceiros;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeParceiroContatoParaTeste
{
    public static ParceiroContato ObterParceiroContato(string nome = "Contato Padrão", 
        string cnpjCpfAutorizado = "")
    {
        var contato = new ParceiroContato()
        {
            Nome = nome,
            CnpjCpfAutorizado = cnpjCpfAutorizado
        };

        return contato;
    }
}
