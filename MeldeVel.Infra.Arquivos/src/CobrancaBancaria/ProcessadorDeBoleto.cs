using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Finds the slip processor of a layout. Every direct subclass of BaseProcessadorDeBoleto in
    /// the assembly is registered under each layout code it serves, once per process.
    /// </summary>
    public class ProcessadorDeBoleto
    {
        private static ProcessadorDeBoleto _processadorDeBoleto;
        private readonly Dictionary<string, Type> _processadoresPorLayout;

        private ProcessadorDeBoleto()
        {
            _processadoresPorLayout = new Dictionary<string, Type>();
            var tipos = typeof(BaseProcessadorDeBoleto).Assembly.GetTypes()
                .Where(t => t.BaseType == typeof(BaseProcessadorDeBoleto) && !t.IsAbstract);

            foreach (var tipo in tipos)
            {
                if (!(Activator.CreateInstance(tipo) is BaseProcessadorDeBoleto processador) || processador.LayoutsBancario == null)
                    continue;

                // A layout code served by two processors keeps the first one found.
                foreach (var layout in processador.LayoutsBancario.Where(l => l != null && !_processadoresPorLayout.ContainsKey(l.CodigoDoLayout)))
                    _processadoresPorLayout.Add(layout.CodigoDoLayout, tipo);
            }
        }

        public IContaCorrenteCobranca ContaCorrenteCobranca { get; private set; }

        public static ProcessadorDeBoleto ObtenhaInstancia(IContaCorrenteCobranca contaCorrenteCobranca)
        {
            var processadorDeBoleto = _processadorDeBoleto ?? (_processadorDeBoleto = new ProcessadorDeBoleto());
            processadorDeBoleto.ContaCorrenteCobranca = contaCorrenteCobranca;
            return processadorDeBoleto;
        }

        /// <summary>
        /// Creates the processor of the first given layout that has one, set to that layout and to
        /// the account given to ObtenhaInstancia.
        /// </summary>
        public BaseProcessadorDeBoleto CrieManipuladorDeProcessador(List<ILayoutBancario> layoutsBancario)
        {
            var layout = layoutsBancario?.FirstOrDefault(l => l != null && _processadoresPorLayout.ContainsKey(l.CodigoDoLayout));

            if (layout == null)
                throw new Exception("Não foi possível criar o processador de boletos para o layout " +
                                    $"{layoutsBancario?.FirstOrDefault()?.CodigoDoLayout} do banco.");

            var processador = (BaseProcessadorDeBoleto)Activator.CreateInstance(_processadoresPorLayout[layout.CodigoDoLayout]);
            processador.LayoutBancario = processador.LayoutsBancario.First(l => l?.CodigoDoLayout == layout.CodigoDoLayout);
            processador.ContaCorrenteCobranca = ContaCorrenteCobranca;
            return processador;
        }
    }
}
