/*
 * Single-character segment codes for record layouts, listed out of alphabetical order and
 * including a digit; each constant's value is its own suffix, so SEGMENTO_T is "T".
 */
namespace MeldeVel.Infra.Arquivos.Layouts
{
	public static class Segmentos
	{
		public const string SEGMENTO_A = "A";
		public const string SEGMENTO_B = "B";
		public const string SEGMENTO_C = "C";
		public const string SEGMENTO_D = "D";
		public const string SEGMENTO_E = "E";
		public const string SEGMENTO_F = "F";
		public const string SEGMENTO_Z = "Z";
		public const string SEGMENTO_J = "J";
		public const string SEGMENTO_O = "O";
		public const string SEGMENTO_P = "P";
		public const string SEGMENTO_Q = "Q";
		public const string SEGMENTO_R = "R";
		public const string SEGMENTO_S = "S";
		public const string SEGMENTO_K = "K";
		public const string SEGMENTO_L = "L";
		public const string SEGMENTO_N = "N";
		public const string SEGMENTO_M = "M";
		public const string SEGMENTO_W = "W";
		public const string SEGMENTO_G = "G";
		public const string SEGMENTO_H = "H";
		public const string SEGMENTO_I = "I";
		public const string SEGMENTO_Y = "Y";
		/// <summary>
		/// The one digit among letters; it is a string, so compare it as "5", not as a char or an
		/// int.
		/// </summary>
		public const string SEGMENTO_5 = "5";
		public const string SEGMENTO_T = "T";
		public const string SEGMENTO_U = "U";
		public const string SEGMENTO_X = "X";
	}
}
