// Types that the C# compiler needs for ranges on strings ("texto[..4]") and that netstandard2.0
// lacks; the compiler turns such a range on a string into a Substring call.

namespace System
{
    internal readonly struct Index
    {
        private readonly int _valor;

        public Index(int valor, bool doFim = false)
        {
            if (valor < 0) throw new ArgumentOutOfRangeException(nameof(valor));
            _valor = doFim ? ~valor : valor;
        }

        public static Index Start => new Index(0);
        public static Index End => new Index(0, true);
        public int Value => _valor < 0 ? ~_valor : _valor;
        public bool IsFromEnd => _valor < 0;

        public int GetOffset(int tamanho) => IsFromEnd ? tamanho - Value : Value;

        public static implicit operator Index(int valor) => new Index(valor);
    }

    internal readonly struct Range
    {
        public Range(Index start, Index end)
        {
            Start = start;
            End = end;
        }

        public Index Start { get; }
        public Index End { get; }

        public static Range All => new Range(Index.Start, Index.End);
        public static Range StartAt(Index start) => new Range(start, Index.End);
        public static Range EndAt(Index end) => new Range(Index.Start, end);
    }
}
