/*
 * Catch-all record for empty or short lines: a single optional field of up to 240 characters.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bradesco.Cnab240.Registros
{
	[FixedLengthRecord(FixedMode.AllowLessChars)]
	public class ExtratoCnab240BradescoErroPosTraller
	{
		[FieldFixedLength(240),
		FieldAlign(AlignMode.Left, ' '),
		FieldOptional]
		public string Brancos;
	}
}
