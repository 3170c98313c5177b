/*
 * Answers configuration questions about company databases by forwarding each call to an injected
 * service, and holds no state of its own. The multi-branch flag comes from the company details
 * found for a database name: either the logged-in company's CompanyDb or a name the caller passes.
 * Version and existence checks go straight to ITodasAsVersaoDoBancoDeDados, whose Obter returns
 * the code and version pair VersaoDeBancoDeDados.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace MeldeVel.Dominio.Sbo
{
    public class ServicoDeConfiguracoesDoSap : IServicoDeConfiguracoesDoSap
    {
        private readonly IEmpresaLogada _empresaLogada;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodasAsVersaoDoBancoDeDados _todasAsVersaoDoBancoDeDados;

        public ServicoDeConfiguracoesDoSap(IEmpresaLogada empresaLogada, IDetalhesDaEmpresa detalhesDaEmpresa, ITodasAsVersaoDoBancoDeDados todasAsVersaoDoBancoDeDados)
        {
            _empresaLogada = empresaLogada;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _todasAsVersaoDoBancoDeDados = todasAsVersaoDoBancoDeDados;
        }

        /// <summary>
        /// Reads CompanyDb at call time, so the answer follows whichever company IEmpresaLogada
        /// reports at that moment.
        /// </summary>
        public bool MultiFilialEstaHabilitado()
        {
            var detalheDaEmpresa = _detalhesDaEmpresa.Obter(_empresaLogada.CompanyDb);
            return detalheDaEmpresa.MultiplasFiliaisAtivada;
        }

        /// <summary>
        /// Does the same lookup for an explicit database and never touches IEmpresaLogada, so it
        /// works when no company is logged in.
        /// </summary>
        public bool MultiFilialEstaHabilitado(string bancoDeDados)
        {
            var detalheDaEmpresa = _detalhesDaEmpresa.Obter(bancoDeDados);
            return detalheDaEmpresa.MultiplasFiliaisAtivada;
        }

        public VersaoDeBancoDeDados ObterVersaoDoBancoDeDados()
        {
            return _todasAsVersaoDoBancoDeDados.Obter();
        }

        public bool ExisteOBancoDeDados(string bancoDeDados)
        {
            return _todasAsVersaoDoBancoDeDados.ExisteOBancoDeDados(bancoDeDados);
        }

        public bool ExisteATabelaNoBancoDeDados(string bancoDeDados, string tabela)
        {
            return _todasAsVersaoDoBancoDeDados.ExisteATabelaNoBancoDeDados(bancoDeDados, tabela);
        }



    }

    public class VersaoDeBancoDeDados
    {
        public string Codigo { get; set; }
        public string Versao { get; set; }
    }
}
