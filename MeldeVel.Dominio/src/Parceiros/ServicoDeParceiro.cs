/*
 * Loads partners in batches and builds filtered partner and contact queries. The batch loaders
 * fetch partners, addresses, tax data or contacts for a list of codes in separate calls. They then
 * attach each row to its partner in memory by matching partner codes. The query methods turn a
 * FiltroParceiro or FIltroParceiroContato into an array of filter objects and pass only the filled
 * ones to a repository. The two payment checks read only what is already loaded on the Parceiro,
 * and ObterParceirosComEnderecoEDadosFiscais is the method that loads the addresses and tax data
 * they inspect.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// Partner queries and the partner checks for electronic payments. The injected filters are
    /// shared instances whose values are set on each call.
    /// </summary>
    public class ServicoDeParceiro : IServicoDeParceiro
    {
        /// <summary>
        /// These four repositories do all the data access; every read and write here delegates to
        /// one of them.
        /// </summary>
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly ITodosOsParceiroContato _todosOsParceiroContato;
        private readonly ITodosOsEnderecosDoParceiro _todosOsEnderecosDoParceiro;
        private readonly ITodosOsDadosFiscaisDoParceiro _todosOsDadosFiscaisDoParceiro;
        /// <summary>
        /// Each filter is a single instance reused across calls, and ObterFiltros overwrites its
        /// value before adding it. A filter skipped in a call keeps the value from an earlier call,
        /// but it has no effect because it is not in the returned list.
        /// </summary>
        private readonly IFiltroParceiroPorCodigo _filtroParceiroPorCodigo;
        private readonly IFiltroParceiroPorEmail _filtroParceiroPorEmail;
        private readonly IFiltroParceiroPorTelefone _filtroParceiroPorTelefone;
        private readonly IFiltroParceiroPorCelular _filtroParceiroPorCelular;
        private readonly IFiltroParceiroPorCnpjCpf _filtroParceiroPorCnpjCpf;
        private readonly IFiltroParceiroPorTipo _filtroParceiroPorTipo;
        private readonly IFiltroParceiroPorLimitarLinha _filtroParceiroPorLimitarLinha;
        private readonly IFiltroParceiroPorTotalPaginados _filtroParceiroPorTotalPaginados;
        private readonly IFiltroParceiroPorPessoaJuridica _filtroParceiroPorPessoaJuridica;
        private readonly IFiltroParceiroPorIdentificadores _filtroParceiroPorIdentificadores;
        private readonly IFiltroParceiroPorDadosFiscais _filtroParceiroPorDadosFiscais;
        private readonly IFiltroParceiroContatoPorParceiroCodigo _filtroParceiroContatoPorParceiroCodigo;
        private readonly IFiltroParceiroContatoPorParceiroTipo _filtroParceiroContatoPorParceiroTipo;
        private readonly IFiltroParceiroContatoPorEmail _filtroParceiroContatoPorEmail;
        private readonly IFiltroParceiroContatoPorTelefone _filtroParceiroContatoPorTelefone;
        private readonly IFiltroParceiroContatoPorCelular _filtroParceiroContatoPorCelular;

        /// <summary>
        /// Stores every dependency as given, with no null checks, so a missing one fails only when
        /// a method first uses it.
        /// </summary>
        public ServicoDeParceiro(ITodosOsParceiros todosOsParceiros, ITodosOsParceiroContato todosOsParceiroContato,
            ITodosOsEnderecosDoParceiro todosOsEnderecosDoParceiro, ITodosOsDadosFiscaisDoParceiro todosOsDadosFiscaisDoParceiro,
            IFiltroParceiroPorCodigo filtroParceiroPorCodigo, IFiltroParceiroPorEmail filtroParceiroPorEmail,
            IFiltroParceiroPorTelefone filtroParceiroPorTelefone, IFiltroParceiroPorCelular filtroParceiroPorCelular,
            IFiltroParceiroPorCnpjCpf filtroParceiroPorCnpjCpf, IFiltroParceiroPorTipo filtroParceiroPorTipo,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha, IFiltroParceiroPorTotalPaginados filtroParceiroPorTotalPaginados,
            IFiltroParceiroPorPessoaJuridica filtroParceiroPorPessoaJuridica, IFiltroParceiroPorIdentificadores filtroParceiroPorIdentificadores,
            IFiltroParceiroPorDadosFiscais filtroParceiroPorDadosFiscais,
            IFiltroParceiroContatoPorParceiroCodigo filtroParceiroContatoPorParceiroCodigo,
            IFiltroParceiroContatoPorParceiroTipo filtroParceiroContatoPorParceiroTipo,
            IFiltroParceiroContatoPorEmail filtroParceiroContatoPorEmail,
            IFiltroParceiroContatoPorTelefone filtroParceiroContatoPorTelefone,
            IFiltroParceiroContatoPorCelular filtroParceiroContatoPorCelular)
        {
            _todosOsParceiros = todosOsParceiros;
            _todosOsParceiroContato = todosOsParceiroContato;
            _todosOsEnderecosDoParceiro = todosOsEnderecosDoParceiro;
            _todosOsDadosFiscaisDoParceiro = todosOsDadosFiscaisDoParceiro;
            _filtroParceiroPorCodigo = filtroParceiroPorCodigo;
            _filtroParceiroPorEmail = filtroParceiroPorEmail;
            _filtroParceiroPorTelefone = filtroParceiroPorTelefone;
            _filtroParceiroPorCelular = filtroParceiroPorCelular;
            _filtroParceiroPorCnpjCpf = filtroParceiroPorCnpjCpf;
            _filtroParceiroPorTipo = filtroParceiroPorTipo;
            _filtroParceiroPorLimitarLinha = filtroParceiroPorLimitarLinha;
            _filtroParceiroPorTotalPaginados = filtroParceiroPorTotalPaginados;
            _filtroParceiroPorPessoaJuridica = filtroParceiroPorPessoaJuridica;
            _filtroParceiroPorIdentificadores = filtroParceiroPorIdentificadores;
            _filtroParceiroPorDadosFiscais = filtroParceiroPorDadosFiscais;
            _filtroParceiroContatoPorParceiroCodigo = filtroParceiroContatoPorParceiroCodigo;
            _filtroParceiroContatoPorParceiroTipo = filtroParceiroContatoPorParceiroTipo;
            _filtroParceiroContatoPorEmail = filtroParceiroContatoPorEmail;
            _filtroParceiroContatoPorTelefone = filtroParceiroContatoPorTelefone;
            _filtroParceiroContatoPorCelular = filtroParceiroContatoPorCelular;
        }

        /// <summary>
        /// The address of the given type is the partner's default one when it has that type, else
        /// the first one of that type; the tax data is the one of that address.
        /// </summary>
        public List<Parceiro> ObterParceirosComEnderecoEDadosFiscais(TipoDeEnderecoEnum tipoDeEnderecoEnum, List<string> listaDeCodigosDeParceiros)
        {
            // Three batch reads use the same code list. Addresses and tax data come back already
            // limited to the requested address type, so the loop only has to split them by
            // partner.
            var parceiros = _todosOsParceiros.ObterTodosPor(listaDeCodigosDeParceiros);
            var enderecos = _todosOsEnderecosDoParceiro.ObterTodosPor(listaDeCodigosDeParceiros, tipoDeEnderecoEnum);
            var dadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(listaDeCodigosDeParceiros, tipoDeEnderecoEnum);

            foreach (var parceiro in parceiros)
            {
                // Each partner gets a new list, which is empty when none of its addresses were
                // loaded, so Enderecos is never null after this loop.
                parceiro.Enderecos = enderecos.Where(e => e.CodigoDoParceiro == parceiro.Codigo).ToList();
                // Example: with a default payment address code of "B" and loaded addresses "A" and
                // "B", "B" is picked. If the default is "Z" and only "A" was loaded, the fallback
                // picks "A". With no addresses the result stays null.
                parceiro.EnderecoPadraoPagamento = parceiro.Enderecos.FirstOrDefault(e => e.CodigoDoEndereco == parceiro.CodigoDoEnderecoPadraoDePagamento)
                                                   ?? parceiro.Enderecos.FirstOrDefault();
                var dadosDoParceiro = dadosFiscais.Where(d => d.CodigoDoParceiro == parceiro.Codigo).ToList();
                // Tax data follows the chosen address. When no address was chosen, the comparison
                // is against null, so only a tax row with a null address code matches before the
                // fallback to the partner's first row.
                parceiro.DadosFiscais = dadosDoParceiro.FirstOrDefault(d => d.CodigoDoEndereco == parceiro.EnderecoPadraoPagamento?.CodigoDoEndereco)
                                        ?? dadosDoParceiro.FirstOrDefault();
                // Putting the same DadosFiscais object on the chosen address lets code that holds
                // only the address reach its tax data.
                if (parceiro.EnderecoPadraoPagamento != null)
                    parceiro.EnderecoPadraoPagamento.DadosFiscais = parceiro.DadosFiscais;
            }

            return parceiros;
        }

        /// <summary>
        /// A foreign partner passes; otherwise the CNPJ of the tax data, or its CPF when the CNPJ
        /// is blank, or else the partner's own document must have valid check digits.
        /// </summary>
        public bool ValidaCnpjParaPagamentoEletronico(Parceiro parceiro)
        {
            // A null partner fails instead of throwing.
            if (parceiro == null) return false;
            // Because of "== true", a null DadosFiscais or a null EhEstrangeiro counts as not
            // foreign, so the document check still runs.
            if (parceiro.DadosFiscais?.EhEstrangeiro == true) return true;

            // The order of preference is the tax-data Cnpj, then the tax-data Cpf, then the
            // partner's CpfCnpj, and whitespace counts as blank. Example: a blank Cnpj with a
            // filled Cpf checks the Cpf, and a null DadosFiscais checks parceiro.CpfCnpj.
            var documento = !string.IsNullOrWhiteSpace(parceiro.DadosFiscais?.Cnpj)
                ? parceiro.DadosFiscais.Cnpj
                : !string.IsNullOrWhiteSpace(parceiro.DadosFiscais?.Cpf) ? parceiro.DadosFiscais.Cpf : parceiro.CpfCnpj;

            // One extension validates both kinds of document, so the choice above only decides
            // which string is checked.
            return documento.ValidarCpfCnpj();
        }

        /// <summary>
        /// The address of the given type must have country, state and municipality filled in.
        /// </summary>
        public bool ValidaEnderecoParaPagamentoEletronico(TipoDeEnderecoEnum tipoDeEnderecoEnum, Parceiro parceiro)
        {
            if (parceiro == null) return false;

            // The default payment address is used when its enum type matches. Otherwise the loaded
            // list is searched by the string code from ParaTipoEnderecoString, and a null
            // Enderecos gives null and so a false result.
            var endereco = parceiro.EnderecoPadraoPagamento?.TipoDeEnderecoEnum == tipoDeEnderecoEnum
                ? parceiro.EnderecoPadraoPagamento
                : parceiro.Enderecos?.FirstOrDefault(e => e.CodigoDoTipoDeEndereco == tipoDeEnderecoEnum.ParaTipoEnderecoString());

            // All three fields must hold non-whitespace text.
            return endereco != null
                   && !string.IsNullOrWhiteSpace(endereco.Pais)
                   && !string.IsNullOrWhiteSpace(endereco.Estado)
                   && !string.IsNullOrWhiteSpace(endereco.CodigoDoMunicipio);
        }

        public List<Parceiro> ObterPorTipo(TipoDeParceiro tipoDeParceiro, string bancoDeDados = null)
        {
            // bancoDeDados is forwarded unchanged and is null when omitted.
            return _todosOsParceiros.ObterPorTipo(tipoDeParceiro, bancoDeDados);
        }

        public List<Parceiro> ObterParceirosComContatos(List<string> listaDeCodigosDeParceiros)
        {
            // Two batch reads use the same codes. Contacts are then grouped by ParceiroCodigo, and
            // a partner with no contacts gets an empty list.
            var parceiros = _todosOsParceiros.ObterTodosPor(listaDeCodigosDeParceiros);
            var contatos = _todosOsParceiroContato.ObterPor(listaDeCodigosDeParceiros);

            parceiros.ForEach(p => p.Contatos = contatos.Where(c => c.ParceiroCodigo == p.Codigo).ToList());

            return parceiros;
        }

        public List<Parceiro> ObterPor(FiltroParceiro filtro)
        {
            // A null filter becomes an empty FiltroParceiro, which adds no filters, so the
            // repository receives an empty array.
            return _todosOsParceiros.ObterPor(ObterFiltros(filtro ?? new FiltroParceiro()).ToArray());
        }

        public List<Parceiro> ObterPorCodigos(List<string> codigos)
        {
            return _todosOsParceiros.ObterTodosPor(codigos);
        }

        public List<ParceiroContato> ObterContatosPor(FIltroParceiroContato filtro)
        {
            // Uses the same null handling as ObterPor; the argument type selects the
            // FIltroParceiroContato overload of ObterFiltros.
            return _todosOsParceiroContato.ObterPor(ObterFiltros(filtro ?? new FIltroParceiroContato()).ToArray());
        }

        public ParceiroContato ObterContatoPor(int contatoId)
        {
            return _todosOsParceiroContato.ObterPor(contatoId, null);
        }

        public List<Parceiro> ObterPorCnpj(List<string> cnpjs)
        {
            // Symbols are removed from each entry before the lookup. cnpjs must not be null,
            // because Select throws on a null source.
            return _todosOsParceiros.ObterListaPorCnpj(cnpjs.Select(c => c.RemovaSimbolos()).ToList());
        }

        public void Incluir(Parceiro parceiro)
        {
            _todosOsParceiros.Incluir(parceiro);
        }

        public void Remover(Parceiro parceiro)
        {
            _todosOsParceiros.Remover(parceiro);
        }

        public List<ParceiroContato> ObterContatosParaApiPor(FIltroParceiroContato filtro)
        {
            // Builds the same filters as ObterContatosPor but calls a different repository method.
            return _todosOsParceiroContato.ObterContatoParaApiPor(ObterFiltros(filtro ?? new FIltroParceiroContato()).ToArray());
        }

        private List<IFiltroParceiro> ObterFiltros(FiltroParceiro filtro)
        {
            // Filters are added in a fixed order, and the paging filters come last: the skip
            // filter, then the limit filter.
            var filtros = new List<IFiltroParceiro>();

            // This uses IsNullOrEmpty, so a value made only of spaces still adds a filter.
            if (!string.IsNullOrEmpty(filtro.Codigo))
            {
                _filtroParceiroPorCodigo.Codigo = filtro.Codigo;
                filtros.Add(_filtroParceiroPorCodigo);
            }

            if (!string.IsNullOrEmpty(filtro.Email))
            {
                _filtroParceiroPorEmail.Email = filtro.Email;
                filtros.Add(_filtroParceiroPorEmail);
            }

            if (!string.IsNullOrEmpty(filtro.Telefone))
            {
                _filtroParceiroPorTelefone.Telefone = filtro.Telefone;
                filtros.Add(_filtroParceiroPorTelefone);
            }

            if (!string.IsNullOrEmpty(filtro.Celular))
            {
                _filtroParceiroPorCelular.Celular = filtro.Celular;
                filtros.Add(_filtroParceiroPorCelular);
            }

            if (!string.IsNullOrEmpty(filtro.CnpjCpf))
            {
                _filtroParceiroPorCnpjCpf.CnpjCpf = filtro.CnpjCpf;
                filtros.Add(_filtroParceiroPorCnpjCpf);
            }

            // NaoDefinido means no type restriction.
            if (filtro.Tipo != TipoDeParceiro.NaoDefinido)
            {
                _filtroParceiroPorTipo.Tipo = filtro.Tipo;
                filtros.Add(_filtroParceiroPorTipo);
            }

            // This filter carries no value; the flag alone adds it.
            if (filtro.SomentePessoaJuridica)
                filtros.Add(_filtroParceiroPorPessoaJuridica);

            // A null list and an empty list are both skipped.
            if (filtro.IdentificadoresExtrato?.Any() == true)
            {
                _filtroParceiroPorIdentificadores.Identificadores = filtro.IdentificadoresExtrato;
                filtros.Add(_filtroParceiroPorIdentificadores);
            }

            if (filtro.CnpjsCpfsSemFormato?.Any() == true)
            {
                _filtroParceiroPorDadosFiscais.CnpjsCpfsSemFormato = filtro.CnpjsCpfsSemFormato;
                filtros.Add(_filtroParceiroPorDadosFiscais);
            }

            // Only positive values add paging. Example: PularLinhas 20 and LimitarLinha 10 add
            // both filters, skip first; values of 0 add neither.
            if (filtro.PularLinhas > 0)
            {
                _filtroParceiroPorTotalPaginados.RegistrosPaginados = filtro.PularLinhas;
                filtros.Add(_filtroParceiroPorTotalPaginados);
            }

            if (filtro.LimitarLinha > 0)
            {
                _filtroParceiroPorLimitarLinha.LimiteRegistro = filtro.LimitarLinha;
                filtros.Add(_filtroParceiroPorLimitarLinha);
            }

            return filtros;
        }

        /// <summary>
        /// Follows the same pattern over the five contact filter instances, without paging.
        /// </summary>
        private List<IFiltroParceiroContato> ObterFiltros(FIltroParceiroContato filtro)
        {
            var filtros = new List<IFiltroParceiroContato>();

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                _filtroParceiroContatoPorParceiroCodigo.ParceiroCodigo = filtro.ParceiroCodigo;
                filtros.Add(_filtroParceiroContatoPorParceiroCodigo);
            }

            if (filtro.TipoDeParceiro != TipoDeParceiro.NaoDefinido)
            {
                _filtroParceiroContatoPorParceiroTipo.TipoDeParceiro = filtro.TipoDeParceiro;
                filtros.Add(_filtroParceiroContatoPorParceiroTipo);
            }

            if (!string.IsNullOrEmpty(filtro.Email))
            {
                _filtroParceiroContatoPorEmail.Email = filtro.Email;
                filtros.Add(_filtroParceiroContatoPorEmail);
            }

            if (!string.IsNullOrEmpty(filtro.Telefone))
            {
                _filtroParceiroContatoPorTelefone.Telefone = filtro.Telefone;
                filtros.Add(_filtroParceiroContatoPorTelefone);
            }

            if (!string.IsNullOrEmpty(filtro.Celular))
            {
                _filtroParceiroContatoPorCelular.Celular = filtro.Celular;
                filtros.Add(_filtroParceiroContatoPorCelular);
            }

            return filtros;
        }
    }
}
