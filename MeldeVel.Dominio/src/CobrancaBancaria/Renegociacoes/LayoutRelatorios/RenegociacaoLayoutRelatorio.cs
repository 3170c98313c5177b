/*
 * Maps a stored report layout to a LinqToDB table: an identity key, a description and the layout
 * bytes, plus a stream view over those bytes that is never mapped to a column.
 */
using LinqToDB.Mapping;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios
{
    [Table(Name = "IV_IB_RenegociacaoLayoutRelatorio")]
    public class RenegociacaoLayoutRelatorio
	{
		[Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
		public int Codigo { get; set; }

		[Column]
		public string Descricao { get; set; }

		[Column]
		public byte[] Relatorio { get; set; }

		[NotColumn]
		public MemoryStream RelatorioMemoria
		{
			// Each read builds a new stream over the bytes, or an empty stream when no bytes are
			// held.
			get { return Relatorio != null ? new MemoryStream(Relatorio) : new MemoryStream(); }
			set { Relatorio = value.ToArray(); }
		}
	}
}
