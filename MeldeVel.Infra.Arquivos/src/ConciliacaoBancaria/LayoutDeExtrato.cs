/*
 * Lists the layout of every statement reader by scanning ExtratoBaseLeitorDeArquivos's assembly
 * for its direct subclasses, creating one instance of each and collecting its LayoutBancario. Each
 * call rescans and builds new reader instances, so the list is built fresh every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
    public class LayoutDeExtrato
    {
        public List<ILayoutDeExtrato> ObterTodosOsLayouts()
        {
            var layouts = new List<ILayoutDeExtrato>();
            Assembly assembly = typeof(ExtratoBaseLeitorDeArquivos).Assembly;
            IEnumerable<Type> tiposDisponiveis = assembly.GetTypes().Where(c => c.BaseType == typeof(ExtratoBaseLeitorDeArquivos));

            foreach (Type tipoDisponivel in tiposDisponiveis)
            {
                // Instancia o objeto criado
                ExtratoBaseLeitorDeArquivos instanciaDoTipoAvaliado = Activator.CreateInstance(tipoDisponivel) as ExtratoBaseLeitorDeArquivos;

                // Trata somente as instâncias de leitores de extrato
                if (instanciaDoTipoAvaliado == null)
                    continue;

                // The explicit cast throws InvalidCastException if a reader's layout does not
                // implement ILayoutDeExtrato.
                layouts.Add((ILayoutDeExtrato)instanciaDoTipoAvaliado.LayoutBancario);
            }

            return layouts;
        }
    }
}
