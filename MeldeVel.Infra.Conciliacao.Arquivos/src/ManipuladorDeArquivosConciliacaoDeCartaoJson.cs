/*
 * Same registry as the fixed-width manipulator, but built over direct subclasses of the JSON
 * reader base found in that base's assembly. Construction instantiates every candidate type to
 * learn its layout code, and afterwards CrieManipuladorDeArquivo returns a fresh reader on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
	public class ManipuladorDeArquivosConciliacaoDeCartaoJson<TBaseDeLeitorDeArquivo> where TBaseDeLeitorDeArquivo : BaseLeitorDeArquivosConciliacaoDeCartaoJson
	{
		public ManipuladorDeArquivosConciliacaoDeCartaoJson()
		{
			CarregeOsTiposArquivosDisponiveis();
		}

		/// <summary>
		/// Public setter: replacing or editing this dictionary after construction changes which
		/// reader each code creates.
		/// </summary>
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
				// A null layout and an unregistered code both fail inside the try and surface as
				// the wrapped exception, with the original as the inner exception.
				var tipoDeManipuladoDeArquivosDisponivel = ObtenhaTipoDoLeitorDeArquivo(layoutDeConciliacaoDeCartao.CodigoDoLayout);

				return (TBaseDeLeitorDeArquivo)Activator.CreateInstance(tipoDeManipuladoDeArquivosDisponivel);
			}
			catch (Exception exception)
			{
				throw new Exception(
					$"Não foi possível criar um manipulador de arquivos para o layout {layoutDeConciliacaoDeCartao} de Conciliação de Cartão.", exception);
			}
		}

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
			var layoutsDisponiveis = assemblyControladores.GetTypes()
				.Where(c => c.BaseType == typeof(TBaseDeLeitorDeArquivo));

			foreach (var manipuladorDeLayout in layoutsDisponiveis)
			{
				var instanciaDeLayout = Activator.CreateInstance(manipuladorDeLayout) as TBaseDeLeitorDeArquivo;
				if (instanciaDeLayout != null)
				{
					// Keys come from each reader's own layout, so a duplicate code among readers
					// throws ArgumentException and aborts construction.
					ManipuladoresDeLayouts.Add(instanciaDeLayout.LayoutDeConciliacaoDeCartao.CodigoDoLayout, manipuladorDeLayout);
				}
			}
		}
	}
}
