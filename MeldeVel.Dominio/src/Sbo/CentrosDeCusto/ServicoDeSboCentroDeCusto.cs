using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.CentrosDeCusto
{
    /// <summary>
    ///     Esta classe tem uma intenção para obter as dimensões direto do SAP, para ficar mais flexível caso o cliente mude a descrição
    ///     ou Dimensões.
    /// </summary>
    public class ServicoDeSboCentroDeCusto : IServicoDeSboCentroDeCusto
    {
        private readonly ITodasAsSboDimensao _todasAsSboDimensao;
        private readonly ITodosOsSboCentroDeCusto _todosOsSboCentroDeCusto;

        /// <summary>
        /// Both repositories are stored as given; a null one fails only when a method that uses it
        /// is called.
        /// </summary>
        public ServicoDeSboCentroDeCusto(ITodasAsSboDimensao todasAsSboDimensao,
            ITodosOsSboCentroDeCusto todosOsSboCentroDeCusto)
        {
            _todasAsSboDimensao = todasAsSboDimensao;
            _todosOsSboCentroDeCusto = todosOsSboCentroDeCusto;
        }

        /// <summary>
        /// The dimension ids are fixed at 1 to 5 here and are not read from ODIM; ObterDimensaoPor
        /// is the way to get a dimension's current name.
        /// </summary>
        public int DimensaoId1
        {
            get { return 1; }
        }

        public int DimensaoId2
        {
            get { return 2; }
        }

        public int DimensaoId3
        {
            get { return 3; }
        }

        public int DimensaoId4
        {
            get { return 4; }
        }

        public int DimensaoId5
        {
            get { return 5; }
        }

        /// <summary>
        /// Obtém os dados da Dimensão para o código informado
        /// </summary>
        public SboDimensao ObterDimensaoPor(int dimensaoId, IEmpresaLocal empresaLocal = null)
        {
            // A null empresaLocal is passed through unchanged, and the repository decides which
            // company it means.
            return _todasAsSboDimensao.ObterPor(dimensaoId, empresaLocal);
        }

        /// <summary>
        /// Obtem todas as Dimensões disponíveis no SAP 
        /// </summary>
        public List<SboDimensao> ObterTodasDimensaoPor(IEmpresaLocal empresaLocal = null)
        {
            return _todasAsSboDimensao.ObterTodosPor(empresaLocal);
        }

        /// <summary>
        /// Obtém dados do centro de custo pelo código
        /// </summary>
        public SboCentroDeCusto ObterCentroDeCustoPor(string codigo, IEmpresaLocal empresaLocal = null)
        {
            return _todosOsSboCentroDeCusto.ObterPor(codigo, empresaLocal);
        }

        /// <summary>
        /// Obtém todos os Centro de Custo pela dimensão
        /// </summary>
        public Dictionary<string, string> ObterTodosCentroDeCustoPor(int dimensaoId, IEmpresaLocal empresaLocal = null)
        {
            // ToDictionary throws ArgumentException if two cost centres share a Codigo, and
            // ArgumentNullException if a Codigo is null. Duplicate names are allowed.
            return _todosOsSboCentroDeCusto.ObterTodosPor(dimensaoId, empresaLocal)
                .ToDictionary(d => d.Codigo,
                    d => d.Nome);
        }

        /// <summary>
        /// Obtém todos os Centro de Custo
        /// </summary>
        /// <returns></returns>
        public List<SboCentroDeCusto> ObterTodosCentroDeCusto(IEmpresaLocal empresaLocal = null)
        {
            return _todosOsSboCentroDeCusto.ObterTodos(empresaLocal);
        }
    }
}
