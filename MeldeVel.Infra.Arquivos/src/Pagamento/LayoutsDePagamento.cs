/*
 * Builds the list of all known payment layouts by reflection. It scans two assemblies for classes
 * that directly extend BaseGeradorDeArquivoDeRemessa or DdaBaseLeitorDeArquivos, creates each one
 * with its parameterless constructor, and collects its LayoutBancario. Remittance layouts come
 * first in the list, followed by DDA layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    public class LayoutsDePagamento
    {
        public List<ILayoutDePagamento> ObterTodosOsLayouts()
        {
            var listaDeLayouts = new List<ILayoutDePagamento>();
            var assemblyArquivoDePagamento = typeof(BaseGeradorDeArquivoDeRemessa).Assembly;
            // Comparing BaseType matches direct subclasses only, so a class that derives from
            // another generator subclass is not listed.
            var todasAsClassesQueProcessamArquivos = assemblyArquivoDePagamento.GetTypes().Where(x => x.BaseType == typeof(BaseGeradorDeArquivoDeRemessa));

            BaseGeradorDeArquivoDeRemessa baseGeradorDeArquivoDeRemessa;
            foreach (var classeQueProcessaArquivo in todasAsClassesQueProcessamArquivos)
            {
                baseGeradorDeArquivoDeRemessa = Activator.CreateInstance(classeQueProcessaArquivo) as BaseGeradorDeArquivoDeRemessa;
                if (baseGeradorDeArquivoDeRemessa == null)
                    continue;

                // The cast throws InvalidCastException if a LayoutBancario does not implement
                // ILayoutDePagamento. A null LayoutBancario is added to the list as null.
                listaDeLayouts.Add((ILayoutDePagamento)baseGeradorDeArquivoDeRemessa.LayoutBancario);
            }

            // Layouts from both scans are added as they come, and duplicate layout codes are not
            // removed.
            var assemblyDDAs = typeof(DdaBaseLeitorDeArquivos).Assembly;
            var todasAsClassesQueProcessamDDAs = assemblyDDAs.GetTypes().Where(x => x.BaseType == typeof(DdaBaseLeitorDeArquivos));

            DdaBaseLeitorDeArquivos baseLeitorDdaArquivoDeRemessa;
            foreach (var classeQueProcessaArquivo in todasAsClassesQueProcessamDDAs)
            {
                baseLeitorDdaArquivoDeRemessa = Activator.CreateInstance(classeQueProcessaArquivo) as DdaBaseLeitorDeArquivos;
                if (baseLeitorDdaArquivoDeRemessa == null)
                    continue;

                listaDeLayouts.Add((ILayoutDePagamento)baseLeitorDdaArquivoDeRemessa.LayoutBancario);
            }

            return listaDeLayouts;
        }
    }
}
