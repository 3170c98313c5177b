/*
 * Serves branch data, mostly by delegating to ITodasAsFiliais, and builds the EntidadeBancaria for
 * a branch. ObterEntidadeFilial uses the SAP branch when multi-branch is enabled, or else the
 * company details converted to a Filial. It then fills in the address, tax id, name and state
 * registration. ParametroGeral is read once when the service is built. It sets where the name
 * comes from and whether ObterPorUsuario limits branches to the user's assignments.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Filiais
{
    public class ServicoDeFilial : IServicoDeFilial
    {
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly ITodosAsInscricaoEstadualFilial _todosAsInscricaoEstadualFilial;
        private readonly IServicoDeConfiguracoesDoSap _servicoDeConfiguracoesDoSap;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodasFilialUsuario _todasFilialUsuario;
        private readonly ParametroGeral _parametroGeral;

        public ServicoDeFilial(ITodasAsFiliais todasAsFiliais,
            ITodosAsInscricaoEstadualFilial todosAsInscricaoEstadualFilial,
            IServicoDeConfiguracoesDoSap servicoDeConfiguracoesDoSap,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            ITodasFilialUsuario todasFilialUsuario)

        {
            _todasAsFiliais = todasAsFiliais;
            _todosAsInscricaoEstadualFilial = todosAsInscricaoEstadualFilial;
            _servicoDeConfiguracoesDoSap = servicoDeConfiguracoesDoSap;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _todasFilialUsuario = todasFilialUsuario;
            // General parameters are loaded once per instance. A null result becomes a default
            // ParametroGeral, so the name switch can read it without checking.
            _parametroGeral = todosOsParametrosGerais.Obter() ?? new ParametroGeral();
        }

        public List<Filial> ObterPor(List<int> codigos)
        {
            return _todasAsFiliais.ObterPor(codigos);
        }

        public List<Filial> ObterTodas(string bancoDeDados = null)
        {
            return _todasAsFiliais.ObterTodas(bancoDeDados);
        }

        public Filial ObterPor(int codigo)
        {
            return _todasAsFiliais.ObterPor(codigo);
        }

        public Filial ObterPor(int codigo, string bancoDeDados)
        {
            return _todasAsFiliais.ObterPor(codigo, bancoDeDados);
        }

        public List<Filial> ObterSomenteComCnpjECpf()
        {
            return _todasAsFiliais.ObterSomenteComCnpjECpf();
        }

        /// <summary>
        /// State registrations are fetched before the branch choice because both paths use them. In
        /// multi-branch mode, a missing branch or a branch with neither CNPJ nor CPF throws. A
        /// non-empty codigoCei overwrites the entity's CodigoCei; otherwise it is left as built.
        /// </summary>
        public EntidadeBancaria ObterEntidadeFilial(int codigoFilial, string codigoCei, bool utilizarNomeDaFilial = false)
        {
            var entidade = new EntidadeBancaria();

            var inscricaoEstadualFiliais = _todosAsInscricaoEstadualFilial.ObterPor(codigoFilial);

            if (_servicoDeConfiguracoesDoSap.MultiFilialEstaHabilitado())
            {
                var filial = _todasAsFiliais.ObterPor(codigoFilial);
                if (filial == null) throw new Exception($"Não foi encontrado filial cadastrada no SAP com o código {codigoFilial}");

                if (string.IsNullOrEmpty(filial.Cnpj) && string.IsNullOrEmpty(filial.Cpf))
                    throw new Exception("CNPJ / CPF não informado no cadastro de filial do SAP");

                PreencherDadosDaEntidade(entidade, filial, inscricaoEstadualFiliais, utilizarNomeDaFilial);
            }
            else
            {
                var empresa = _detalhesDaEmpresa.Obter(null);
                PreencherDadosDaEntidade(entidade, empresa.ConvertEmpresaEmFilial(), inscricaoEstadualFiliais, utilizarNomeDaFilial);
            }

            if (!string.IsNullOrEmpty(codigoCei))
                entidade.CodigoCei = codigoCei;

            return entidade;
        }

        private void PreencherDadosDaEntidade(EntidadeBancaria entidadeBancaria, Filial filial, List<InscricaoEstadualFilial> inscricaoEstadualFiliais, bool utilizarNomeDaFilial)
        {
            // The tax id type and number follow PessoaFisica, which is true when the CNPJ is
            // blank.
            entidadeBancaria.TipoDeInscricao = filial.PessoaFisica ? EnumTipoDeInscricaoGenerico.Cpf : EnumTipoDeInscricaoGenerico.Cnpj;

            entidadeBancaria.CnpjCpf = !filial.PessoaFisica ? filial.Cnpj ?? "" : filial.Cpf ?? "";

            entidadeBancaria.ComplementoDoEndereco = filial.Complemento ?? "";
            // Address type and street are joined and trimmed: "Rua" and "Brasil" give "Rua
            // Brasil", and a null type gives "Brasil".
            entidadeBancaria.Endereco = $"{filial.TipoDoEndereco} {filial.Endereco}".Trim();
            entidadeBancaria.NumeroDoEndereco = filial.Numero ?? "";
            entidadeBancaria.BairroDoFavorecido = filial.Bairro ?? "";
            entidadeBancaria.Cidade = filial.Cidade ?? "";
            entidadeBancaria.Uf = filial.Uf ?? "";
            entidadeBancaria.Cep = filial.Cep ?? "";
            entidadeBancaria.Pais = filial.Pais ?? "";

            string nomeDaEmpresa = string.Empty;

            // NomeFantasia and NomeRazaoSocialFantasiaDocFantasia take AliasName. NomeRazaoSocial
            // and NomeRazaoSocialFantasiaDocRazao take NomeDaFilial. Any enum value not listed
            // leaves the name as an empty string.
            switch (_parametroGeral.OrigemNomeFilialEnum)
            {
                case OrigemNomeFilialEnum.NomeFantasia:
                    nomeDaEmpresa = filial.AliasName?.Trim();
                    break;
                case OrigemNomeFilialEnum.NomeRazaoSocial:
                    nomeDaEmpresa = filial.NomeDaFilial?.Trim();
                    break;
                case OrigemNomeFilialEnum.NomeRazaoSocialFantasiaDocRazao:
                    nomeDaEmpresa = filial.NomeDaFilial?.Trim();
                    break;
                case OrigemNomeFilialEnum.NomeRazaoSocialFantasiaDocFantasia:
                    nomeDaEmpresa = filial.AliasName?.Trim();
                    break;
            }

            // When the caller asks for the branch name, it overrides the parameter's choice. A
            // null name ends up as an empty string.
            if (utilizarNomeDaFilial)
            {
                nomeDaEmpresa = filial.NomeDaFilial?.Trim();
            }

            entidadeBancaria.Nome = nomeDaEmpresa ?? "";

            // Takes the first registration whose FilialId matches the branch code and whose Uf
            // equals the branch's Uf. If none is found, the result is an empty string.
            entidadeBancaria.InscricaoEstadual = inscricaoEstadualFiliais.FirstOrDefault(c => c.FilialId == filial.Codigo && c.Uf == filial.Uf)?.NumeroInscricao ?? "";
        }

        /// <summary>
        /// Disabled branches are always dropped. With ExibirSomenteTituloFilialUsuario on, only
        /// branches whose code appears in the user's FilialUsuario rows remain, so a user with no
        /// rows gets an empty list.
        /// </summary>
        public List<Filial> ObterPorUsuario(string usuarioCodigo, string bancoDeDados = null)
        {
            var todasAsFiliaisAtivas = _todasAsFiliais.ObterTodas(bancoDeDados).Where(f => f.Ativa).ToList();

            if (_parametroGeral != null && _parametroGeral.ExibirSomenteTituloFilialUsuario)
            {
                var filiaisUsuario = _todasFilialUsuario.ObterPor(usuarioCodigo);
                todasAsFiliaisAtivas = todasAsFiliaisAtivas.Where(x => filiaisUsuario.Select(fu => fu.FilialCodigo).ToList().Contains(x.Codigo)).ToList();
            }

            return todasAsFiliaisAtivas;
        }
    }
}
