/*
 * Maps layout codes to reader types found by reflection and creates a new reader for a given
 * layout. The constructor scans once and fills ManipuladoresDeLayouts. CrieManipuladorDeArquivo
 * only looks up that dictionary and instantiates the type it finds, so its result depends entirely
 * on that scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
	public class ManipuladorDeArquivosConciliacaoDeCartao<TBaseDeLeitorDeArquivo> where TBaseDeLeitorDeArquivo : BaseServicosFileHelpersConciliacaoDeCartao
	{
		public ManipuladorDeArquivosConciliacaoDeCartao()
		{
			CarregeOsTiposArquivosDisponiveis();
		}

		public Dictionary<string, Type> ManipuladoresDeLayouts { get; set; }

		/// <summary>
		/// Cria o Manipulador de Arquivos para o Layout especificado
		/// </summary>
		/// <param name="layoutDeConciliacaoDeCartao">Layout que será processado</param>
		/// <returns>DTO de Arquivo.</returns>
		public TBaseDeLeitorDeArquivo CrieManipuladorDeArquivo(ILayoutDeConciliacaoDeCartao layoutDeConciliacaoDeCartao)
		{
			try
			{
				var tipoDeManipuladoDeArquivosDisponivel = ObtenhaTipoDoLeitorDeArquivo(layoutDeConciliacaoDeCartao.CodigoDoLayout);

				return (TBaseDeLeitorDeArquivo) Activator.CreateInstance(tipoDeManipuladoDeArquivosDisponivel);
			}
			catch (Exception exception)
			{
				throw new Exception("Não foi possível criar um manipulador de arquivos " +
					$" para o layout {layoutDeConciliacaoDeCartao} de Conciliação de Cartão.", exception);
			}
		}

		/// <summary>
		/// Returns null for an unknown code. CreateInstance then throws on null, and the catch
		/// above wraps that in the layout message.
		/// </summary>
		private Type ObtenhaTipoDoLeitorDeArquivo(string codigoDoLayout)
		{
			Type tipoDoLeitorEncontrado;

			return !ManipuladoresDeLayouts.TryGetValue(codigoDoLayout, out tipoDoLeitorEncontrado)
				? null
				: tipoDoLeitorEncontrado;
		}

		private void CarregeOsTiposArquivosDisponiveis()
		{
			ManipuladoresDeLayouts = new Dictionary<string, Type>();

			var assemblyControladores = typeof(TBaseDeLeitorDeArquivo).Assembly;
			// Only direct subclasses of the type argument match, so a class deriving from one of
			// them is not registered.
			var layoutsDisponiveis = assemblyControladores.GetTypes()
				.Where(c => c.BaseType == typeof(TBaseDeLeitorDeArquivo));

			foreach (var manipuladorDeLayout in layoutsDisponiveis)
			{
				// Each type is built once here just to read its layout code, so it must have a
				// public parameterless constructor or this class's constructor throws. Two types
				// with the same code make Add throw.
				var instanciaDeLayout = Activator.CreateInstance(manipuladorDeLayout) as TBaseDeLeitorDeArquivo;
				if (instanciaDeLayout != null)
					ManipuladoresDeLayouts.Add(instanciaDeLayout.LayoutDeConciliacaoDeCartao.CodigoDoLayout, manipuladorDeLayout);
			}
		}
	}
}
