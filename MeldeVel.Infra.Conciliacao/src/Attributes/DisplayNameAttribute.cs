using System;

namespace MeldeVel.Infra.Conciliacao.Attributes
{
	/// <summary>
	/// The readable name of a field of a statement record, as the acquirer's layout calls it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DisplayNameAttribute : Attribute
	{
		public DisplayNameAttribute(string nome)
		{
			Nome = nome;
		}

		public string Nome { get; }
	}
}
