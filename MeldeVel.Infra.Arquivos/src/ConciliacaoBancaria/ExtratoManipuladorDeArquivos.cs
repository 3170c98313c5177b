/*
 * Maps layout codes to handler classes and creates handlers on demand. The constructor finds each
 * class in TBaseDeGeradorDeArquivo's assembly that derives directly from it and instantiates it
 * once to read its LayoutBancario.CodigoDoLayout, storing code to type. CrieManipuladorDeArquivo
 * later looks up a code and returns a new instance of the matching type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
    public class ExtratoManipuladorDeArquivos<TBaseDeGeradorDeArquivo> where TBaseDeGeradorDeArquivo : BaseServicosFileHelpers
    {
        public ExtratoManipuladorDeArquivos()
        {
            CarregeOsTiposArquivosDisponiveis();
        }

        public Dictionary<string, Type> ManipuladoresDeLayouts { get; set; }

        public TBaseDeGeradorDeArquivo CrieManipuladorDeArquivo(ILayoutBancario layoutDePagamento)
        {
            try
            {
                // An unknown code yields a null type, which makes CreateInstance throw; that
                // failure and any other surface as the wrapped exception below.
                Type tipoDoLayout = ObtenhaTipoDoGeradorDeArquivo(layoutDePagamento.CodigoDoLayout);

                // Instancia o objeto criado
                return (TBaseDeGeradorDeArquivo)Activator.CreateInstance(tipoDoLayout);
            }
            catch (Exception ex)
            {
                throw new Exception("Não foi possível criar um manipulador de arquivos " +
                                     string.Format(" para o layout {0} do banco .", layoutDePagamento), ex);
            }
        }

        private Type ObtenhaTipoDoGeradorDeArquivo(string codigoDoLayout)
        {
            Type tipoDoGeradorDeArquivo;

            return ManipuladoresDeLayouts.TryGetValue(codigoDoLayout, out tipoDoGeradorDeArquivo) ? tipoDoGeradorDeArquivo : null;
        }

        private void CarregeOsTiposArquivosDisponiveis()
        {
            ManipuladoresDeLayouts = new Dictionary<string, Type>();
            Assembly assembly = typeof(TBaseDeGeradorDeArquivo).Assembly;
            // Only direct subclasses match, so a class deriving from another handler is not
            // registered. Each match needs a parameterless constructor and must not be abstract,
            // or this constructor throws.
            IEnumerable<Type> tiposDisponiveis = assembly.GetTypes().Where(c => c.BaseType == typeof(TBaseDeGeradorDeArquivo));

            foreach (Type tipoDisponivel in tiposDisponiveis)
            {
                // Instancia o objeto criado
                var instanciaDoTipoAvaliado = Activator.CreateInstance(tipoDisponivel) as TBaseDeGeradorDeArquivo;

                // Trata somente as instâncias do tipo base esperado
                if (instanciaDoTipoAvaliado == null)
                    continue;

                // Add throws when two handlers report the same layout code, so codes must be
                // unique across the assembly.
                ManipuladoresDeLayouts.Add(instanciaDoTipoAvaliado.LayoutBancario.CodigoDoLayout, tipoDisponivel);
            }
        }
    }
}
