/*
 * Builds the list of all billing layouts by reflection. It scans the assembly holding
 * BaseProcessadorDeBoleto, creates each concrete direct subclass of the three base types, collects
 * their layouts and keeps one per layout code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Lists every billing layout: those of the slip processors and those of the remittance and
    /// return classes, once per layout code.
    /// </summary>
    public class LayoutsDeCobranca
    {
        public List<ILayoutDeCobranca> ObterTodosOsLayouts()
        {
            var tipos = typeof(BaseProcessadorDeBoleto).Assembly.GetTypes().Where(t => !t.IsAbstract).ToList();
            var layouts = new List<ILayoutDeCobranca>();

            // Only direct subclasses match BaseType, so a class deriving from an intermediate
            // subclass is skipped. Activator needs a public parameterless constructor.
            foreach (var tipo in tipos.Where(t => t.BaseType == typeof(BaseProcessadorDeBoleto)))
            {
                if (Activator.CreateInstance(tipo) is BaseProcessadorDeBoleto processador && processador.LayoutsBancario != null)
                    layouts.AddRange(processador.LayoutsBancario);
            }

            foreach (var tipo in tipos.Where(t => t.BaseType == typeof(BaseGerarArquivoRemessaCobranca) || t.BaseType == typeof(BaseLeitorDeArquivosCobranca)))
            {
                if (Activator.CreateInstance(tipo) is Manipuladores.BaseServicosFileHelpers arquivo && arquivo.LayoutBancario is ILayoutDeCobranca layout)
                    layouts.Add(layout);
            }

            // Processors are added first and GroupBy keeps first-appearance order, so on a
            // duplicate code the processor's layout wins.
            return layouts.Where(l => l != null)
                          .GroupBy(l => l.CodigoDoLayout)
                          .Select(g => g.First())
                          .ToList();
        }
    }
}
