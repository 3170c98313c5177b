/*
 * Builds a Filial from a DetalheDaEmpresa, replacing each null text field with an empty string,
 * except Pais, which is copied as it is and may stay null. NomeDaFilial fills the branch name, the
 * alias and the company name alike. Codigo is copied as its getter returns it, so an unset company
 * code gives 0.
 */
using MeldeVel.Dominio.Filiais;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public static class ExtensaoesDeEmpresa
    {
        public static Filial ConvertEmpresaEmFilial(this DetalheDaEmpresa detalhesDaEmpresa) =>
            new Filial
            {
                Codigo = detalhesDaEmpresa.Codigo,
                Cnpj = detalhesDaEmpresa.Cnpj ?? "",
                Complemento = detalhesDaEmpresa.Complemento ?? "",
                Numero = detalhesDaEmpresa.Numero ?? "",
                Endereco = detalhesDaEmpresa.Endereco ?? "",
                TipoDoEndereco = detalhesDaEmpresa.TipoDoEndereco ?? "",
                Uf = detalhesDaEmpresa.Uf ?? "",
                Cidade = detalhesDaEmpresa.Cidade ?? "",
                Bairro = detalhesDaEmpresa.Bairro ?? "",
                Cep = detalhesDaEmpresa.Cep ?? "",
                NomeDaFilial = detalhesDaEmpresa.NomeDaFilial ?? "",
                Cpf = detalhesDaEmpresa.Cpf ?? "",
                AliasName = detalhesDaEmpresa.NomeDaFilial ?? "",
                NomeDaEmpresa = detalhesDaEmpresa.NomeDaFilial ?? "",
                Pais = detalhesDaEmpresa.Pais
            };
    }
}
