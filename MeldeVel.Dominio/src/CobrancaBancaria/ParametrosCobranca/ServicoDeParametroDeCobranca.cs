/*
 * Loads, saves and replicates billing parameters per company, user and computer, and compares
 * printer names. Reads take the current machine name from the environment and attach the object
 * entries by parameter Id. The boleto record is attached by company and user only. Salvar looks up
 * the stored rows first, then inserts or updates the parameter, its objects and its boleto inside
 * one transaction. ReplicarParametros reloads the source record, copies it once per target company
 * and user, and saves each copy through Salvar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    public class ServicoDeParametroDeCobranca : IServicoDeParametroDeCobranca
    {
        /// <summary>
        /// The pattern is anchored at the end and ignores case. It removes only a trailing
        /// "(redirected N)" with any digits, plus the whitespace around it. Text such as
        /// "(Redirected 1) X" is left alone because the suffix is not at the end.
        /// </summary>
        private static readonly Regex SufixoDeRedirecionamento =
            new Regex(@"\s*\(redirected\s+\d+\)\s*$", RegexOptions.IgnoreCase);

        private readonly ITodosOsParametroCobranca _todosOsParametroCobranca;
        private readonly ITodosOsParametroCobrancaBoleto _todosOsParametroCobrancaBoleto;
        private readonly ITodosOsParametroCobrancaObjeto _todosOsParametroCobrancaObjeto;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly ITodasConfiguracoesGerais _todasConfiguracoesGerais;
        private readonly IInformacoesAmbiente _informacoesAmbiente;

        public ServicoDeParametroDeCobranca(
            ITodosOsParametroCobranca todosOsParametroCobranca,
            ITodosOsParametroCobrancaBoleto todosOsParametroCobrancaBoleto,
            ITodosOsParametroCobrancaObjeto todosOsParametroCobrancaObjeto,
            IControleDeTransacao controleDeTransacao,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            IEmpresaDoSapConectada empresaDoSapConectada,
            ITodasConfiguracoesGerais todasConfiguracoesGerais, 
            IInformacoesAmbiente informacoesAmbiente)
        {
            _todosOsParametroCobranca = todosOsParametroCobranca;
            _todosOsParametroCobrancaBoleto = todosOsParametroCobrancaBoleto;
            _todosOsParametroCobrancaObjeto = todosOsParametroCobrancaObjeto;
            _controleDeTransacao = controleDeTransacao;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _empresaDoSapConectada = empresaDoSapConectada;
            _todasConfiguracoesGerais = todasConfiguracoesGerais;
            _informacoesAmbiente = informacoesAmbiente;
        }

        /// <summary>
        /// The stored record is looked up by company, user and this machine's name. When nothing is
        /// found, null is returned and no children are loaded.
        /// </summary>
        public ParametroCobranca ObterPor(int empresaId, string usuarioNome)
        {
            var parametroCobranca = _todosOsParametroCobranca.ObterPor(empresaId, usuarioNome, _informacoesAmbiente.NomeMaquina);
            return PreencherDependencias(parametroCobranca, empresaId, usuarioNome);
        }

        /// <summary>
        /// The lookup is the same as ObterPor except that the repository call may fall back to a
        /// record of another computer. The loaded dependencies are the same.
        /// </summary>
        public ParametroCobranca ObterPreferindoComputador(int empresaId, string usuarioNome)
        {
            var parametroCobranca = _todosOsParametroCobranca.ObterPreferindoComputador(empresaId, usuarioNome, _informacoesAmbiente.NomeMaquina);
            return PreencherDependencias(parametroCobranca, empresaId, usuarioNome);
        }

        /// <summary>
        /// The object entries are fetched by the parameter's Id. The boleto record is fetched by
        /// company and user name only, so every computer's parameter for that company and user gets
        /// the same boleto record.
        /// </summary>
        private ParametroCobranca PreencherDependencias(ParametroCobranca parametroCobranca, int empresaId,
            string usuarioNome)
        {
            if (parametroCobranca == null) return null;

            parametroCobranca.Objetos = _todosOsParametroCobrancaObjeto.ObterPor(parametroCobranca.Id);
            parametroCobranca.ParametroBoleto = _todosOsParametroCobrancaBoleto.ObterPor(empresaId, usuarioNome);
            return parametroCobranca;
        }

        /// <summary>
        /// This batch form makes one query per child type instead of one per parameter. The
        /// children are then matched in memory. An empty result is returned at once, without
        /// reading the general configuration.
        /// </summary>
        public List<ParametroCobranca> ObterPor(List<int> empresasIds, string usuarioNome)
        {
            var parametrosBanco = _todosOsParametroCobranca.ObterPreferindoComputador(empresasIds, usuarioNome, _informacoesAmbiente.NomeMaquina);

            if (!parametrosBanco.Any()) return parametrosBanco;

            var configuracaoGeral = _todasConfiguracoesGerais.Obter();
            var parametrosObjetos =  _todosOsParametroCobrancaObjeto.ObterPor(parametrosBanco.Select(x => x.Id).ToList());
            var parametroBoletos = _todosOsParametroCobrancaBoleto.ObterPor(empresasIds,usuarioNome);

            parametrosBanco.ForEach(param =>
            {
                param.Objetos = parametrosObjetos.Where(x => x.ParametroId == param.Id).ToList();
                // When AtualizaMeioDePagamentoPorUsuario is on, the boleto must match both company
                // and user. When it is off, the first boleto of the company is used, whatever its
                // user. For example, with boletos for users A and B in company 5, a parameter of
                // user B gets B's boleto when the flag is on, and whichever comes first when it is
                // off. With no match, ParametroBoleto becomes null.
                param.ParametroBoleto = configuracaoGeral.AtualizaMeioDePagamentoPorUsuario ? parametroBoletos.FirstOrDefault(x => x.EmpresaId == param.EmpresaId && x.UsuarioNome == param.Usuario) : parametroBoletos.FirstOrDefault(x => x.EmpresaId == param.EmpresaId);
            });

            return parametrosBanco;
        }

        public void Salvar(ParametroCobranca parametro)
        {
            // The computer is set on the caller's object before the lookup, so the lookup and the
            // saved row use the same machine. An explicit computer is kept; an empty one becomes
            // this machine's name.
            parametro.Computador = ObterComputadorDe(parametro);

            var parametroCobrancaBanco = _todosOsParametroCobranca.ObterPor(parametro.EmpresaId, parametro.Usuario, parametro.Computador);
            var parametroCobrancaBoletoBanco = _todosOsParametroCobrancaBoleto.ObterPor(parametro.EmpresaId, parametro.Usuario);
            var parametroCobrancaBoleto = parametro.ParametroBoleto;

            // A boleto record without a date gets today's date, with no time part. An existing
            // date is kept as is.
            if (parametroCobrancaBoleto != null && !parametroCobrancaBoleto.Data.HasValue)
            {
                parametro.ParametroBoleto.Data = System.DateTime.Today;
            }
            
            // There are four paths: parameter new or stored, crossed with boleto new or stored.
            // Each path calls Complete before it leaves the block.
            using (var controle = _controleDeTransacao.Crie())
            {
                if (parametroCobrancaBanco == null)
                {
                    // Incluir returns the new Id. The objects are linked to that Id before they
                    // are inserted, so they point at the row that was just created.
                    var parametroId = _todosOsParametroCobranca.Incluir(parametro);
                    parametro.Objetos.ForEach(p => p.ParametroId = parametroId);
                    _todosOsParametroCobrancaObjeto.Incluir(parametro.Objetos);

                    if (parametroCobrancaBoletoBanco == null)
                    {
                        _todosOsParametroCobrancaBoleto.Incluir(parametro.ParametroBoleto);
                        controle.Complete();
                        return;
                    }

                    _todosOsParametroCobrancaBoleto.Atualizar(parametro.ParametroBoleto);
                    controle.Complete();
                    return;
                }
                
                // For a stored parameter, the object list is replaced wholesale. The stored
                // entries are removed and the current list is inserted, so dropped entries
                // disappear and saving twice does not duplicate them. The links use the caller's
                // parametro.Id.
                parametro.Objetos.ForEach(p => p.ParametroId = parametro.Id);
                _todosOsParametroCobrancaObjeto.Remover(_todosOsParametroCobrancaObjeto.ObterPor(parametro.Id));
                _todosOsParametroCobrancaObjeto.Incluir(parametro.Objetos);

                // The parameter row is updated on both remaining paths. Only the boleto write
                // differs, insert or update, depending on whether a boleto row exists for this
                // company and user.
                if (parametroCobrancaBoletoBanco == null)
                {
                    _todosOsParametroCobranca.Atualizar(parametro);
                    _todosOsParametroCobrancaBoleto.Incluir(parametro.ParametroBoleto);
                    controle.Complete();
                    return;
                }

                _todosOsParametroCobranca.Atualizar(parametro);
                _todosOsParametroCobrancaBoleto.Atualizar(parametro.ParametroBoleto);
                controle.Complete();
            }
        }

        /// <summary>
        /// The names are compared after stripping the suffix, with ordinal comparison that ignores
        /// case. For example, "HP (redirected 2)" and "hp" count as the same. A null or empty name
        /// on either side gives false, including a name that was only the suffix, so two blank
        /// names never match.
        /// </summary>
        public bool SaoAMesmaImpressora(string nomeDaImpressora, string outroNomeDaImpressora)
        {
            var nome = RemoverSufixoDeRedirecionamento(nomeDaImpressora);
            var outroNome = RemoverSufixoDeRedirecionamento(outroNomeDaImpressora);
            if (string.IsNullOrEmpty(nome) || string.IsNullOrEmpty(outroNome)) return false;
            return string.Equals(nome, outroNome, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Remove o sufixo "(Redirected N)" que o Windows adiciona automaticamente ao nome
        /// de uma impressora de rede com driver genérico (ex.: "GenericUnicode (Redirected 1)").
        /// </summary>
        private static string RemoverSufixoDeRedirecionamento(string nomeDaImpressora)
        {
            // Null or empty input is returned unchanged, so the regex never runs on null.
            if (string.IsNullOrEmpty(nomeDaImpressora)) return nomeDaImpressora;
            return SufixoDeRedirecionamento.Replace(nomeDaImpressora, string.Empty).Trim();
        }

        private string ObterComputadorDe(ParametroCobranca parametro)
        {
            return !string.IsNullOrEmpty(parametro.Computador) ? parametro.Computador : _informacoesAmbiente.NomeMaquina;
        }

        public ParametroCobrancaBoleto ObterParametroBoletoPor(int empresaId, string usuarioNome)
        {
            return _todosOsParametroCobrancaBoleto.ObterPor(empresaId, usuarioNome);
        }

        public void ReplicarParametros(List<UsuarioSbo> usuarios, ParametroCobranca parametro, bool replicarSomenteParaEmpresaAtual = false)
        {
            // Reloads the stored record so the copies come from what is saved, not from unsaved
            // edits. The current computer is preferred, but a record of another computer is accepted.
            parametro = ObterPreferindoComputador(parametro.EmpresaId, parametro.Usuario);
            
            // The scope is either just the source parameter's company or every local company of
            // the connected SAP company database.
            var empresas = replicarSomenteParaEmpresaAtual ? new List<EmpresaLocal>
                                                            {
                                                                _servicoDeEmpresaLocal.ObterPor(parametro.EmpresaId)
                                                            } : _servicoDeEmpresaLocal.ObterPor(_empresaDoSapConectada.CompanyDb);

            // The first pass copies the source user's settings to the other companies and skips
            // the source company. When only the current company is chosen, the list holds just the
            // source company, so this pass saves nothing.
            empresas.ForEach(empresa =>
                             {
                                 if (empresa.Codigo == parametro.EmpresaId) return;

                                 var parametroCobranca = ObterPor(empresa.Codigo, parametro.Usuario);
                                 var parametroCobrancaBoleto = _todosOsParametroCobrancaBoleto.ObterPor(empresa.Codigo, parametro.Usuario);
                                 var novoParametro = parametro.Copy2();

                                 novoParametro.EmpresaId = empresa.Codigo;
                                 // The target's existing Ids are reused so Salvar updates those
                                 // rows, and a missing row leaves Id 0 for an insert. Computador
                                 // is not changed, so the copy keeps the source computer, and
                                 // ObterComputadorDe keeps it too.
                                 novoParametro.Id = parametroCobranca?.Id ?? 0;
                                 novoParametro.ParametroBoleto.EmpresaId = empresa.Codigo;
                                 novoParametro.ParametroBoleto.Id = parametroCobrancaBoleto?.Id ?? 0;

                                 Salvar(novoParametro);
                             });

            // The second pass covers every selected company, the source company included, for each
            // listed user. With 3 companies and 2 users, the first pass saves 2 copies and this
            // pass saves 6. A listed user equal to the source user is saved again from its own
            // values.
            empresas.ForEach(empresa =>
                             {
                                 foreach (var usuario in usuarios)
                                 {
                                     var parametroCobranca = ObterPor(empresa.Codigo, usuario.UsuarioCodigo);
                                     var parametroCobrancaBoleto = _todosOsParametroCobrancaBoleto.ObterPor(empresa.Codigo, usuario.UsuarioCodigo);
                                     var novoParametro = parametro.Copy2();

                                     // The user is set on both the parameter and its boleto, so
                                     // the lookups inside Salvar find that user's rows.
                                     novoParametro.Usuario = usuario.UsuarioCodigo;
                                     novoParametro.EmpresaId = empresa.Codigo;
                                     novoParametro.Id = parametroCobranca?.Id ?? 0;
                                     novoParametro.ParametroBoleto.UsuarioNome = usuario.UsuarioCodigo;
                                     novoParametro.ParametroBoleto.EmpresaId = empresa.Codigo;
                                     novoParametro.ParametroBoleto.Id = parametroCobrancaBoleto?.Id ?? 0;

                                     Salvar(novoParametro);
                                 }
                            });
        }
    }
}
