/*
 * One filter condition for a selection list: a property, an operation and a value, plus extra
 * filter values and a criterion that defaults to And, with the filter list starting empty.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    public class CondicaoListaDeSelecao
    {
        public CondicaoListaDeSelecao()
        {
            Filtros = new List<object>();
            CriterioConsulta = CriterioConsultaEnum.And;
        }

        public string Propriedade { get; set; }

        public CondicaoOperacaoEnum Operacao { get; set; }

        public object ValorDaPropriedade { get; set; }

        public List<object> Filtros { get; set; }

        public CriterioConsultaEnum CriterioConsulta { get; set; }
    }
}
