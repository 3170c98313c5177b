using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.Manipuladores
{
    /// <summary>
    /// Maps each layout code to the direct subclass of the base type that handles it, found by
    /// reflection when the object is constructed.
    /// </summary>
    public class ManipuladorDeArquivos<TBaseDeGeradorDeArquivo> where TBaseDeGeradorDeArquivo : BaseServicosFileHelpers
    {
        public ManipuladorDeArquivos()
        {
            CarregeOsTiposArquivosDisponiveis();
        }

        public Dictionary<string, Type> ManipuladoresDeLayouts { get; set; }

        /// <summary>
        /// Cria o Manipulador de Arquivos para o Layout especificado
        /// </summary>
        public TBaseDeGeradorDeArquivo CrieManipuladorDeArquivo(ILayoutBancario layoutBancario)
        {
            try
            {
                // An unknown code, or no layout at all, gives a null type, which fails in
                // CreateInstance and is wrapped in the exception below.
                var tipoDoLayout = ObtenhaTipoDoGeradorDeArquivo(layoutBancario?.CodigoDoLayout);

                return (TBaseDeGeradorDeArquivo)Activator.CreateInstance(tipoDoLayout);
            }
            catch (Exception ex)
            {
                throw new Exception("Não foi possível criar um manipulador de arquivos " +
                                    $" para o layout {layoutBancario?.CodigoDoLayout} do banco.", ex);
            }
        }

        private Type ObtenhaTipoDoGeradorDeArquivo(string codigoDoLayout)
        {
            if (codigoDoLayout == null)
                return null;

            return ManipuladoresDeLayouts.TryGetValue(codigoDoLayout, out var tipoDoGeradorDeArquivo) ? tipoDoGeradorDeArquivo : null;
        }

        private void CarregeOsTiposArquivosDisponiveis()
        {
            ManipuladoresDeLayouts = new Dictionary<string, Type>();
            var assembly = typeof(TBaseDeGeradorDeArquivo).Assembly;
            // Only direct, concrete subclasses count; each needs a public parameterless
            // constructor, since an instance is built just to read its layout code.
            var tiposDisponiveis = assembly.GetTypes().Where(c => c.BaseType == typeof(TBaseDeGeradorDeArquivo) && !c.IsAbstract);

            foreach (var tipoDisponivel in tiposDisponiveis)
            {
                if (!(Activator.CreateInstance(tipoDisponivel) is TBaseDeGeradorDeArquivo instanciaDoTipoAvaliado) || instanciaDoTipoAvaliado.LayoutBancario == null)
                    continue;

                // A layout code that two classes serve keeps the first one found.
                if (!ManipuladoresDeLayouts.ContainsKey(instanciaDoTipoAvaliado.LayoutBancario.CodigoDoLayout))
                    ManipuladoresDeLayouts.Add(instanciaDoTipoAvaliado.LayoutBancario.CodigoDoLayout, tipoDisponivel);
            }
        }
    }
}
