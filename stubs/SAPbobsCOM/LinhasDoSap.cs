// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): what
// the line collections of the stand-in's business objects share (Payments_Invoices,
// JournalEntries_Lines, ...). The lines are the owner's group of that name; a new object holds one
// empty line, Add appends one and makes it current, SetCurrentLine picks one, and the properties read
// and write the current line's values.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SAPbobsCOM
{
    internal abstract class LinhasDoSap
    {
        private readonly ObjetoDoSap _dono;
        private readonly string _grupo;
        private int _linhaAtual;

        protected LinhasDoSap(ObjetoDoSap dono, string grupo)
        {
            _dono = dono;
            _grupo = grupo;
        }

        public int Count => Linhas.Count;

        public UserFields UserFields => new CamposDeUsuario(() => Atual);

        public void Add()
        {
            Linhas.Add(ValoresDoObjeto.NovaLinha());
            _linhaAtual = Linhas.Count - 1;
        }

        public void SetCurrentLine(int lineNum)
        {
            if (lineNum < 0 || lineNum >= Linhas.Count)
                throw new ArgumentOutOfRangeException(nameof(lineNum), $"Linha {lineNum} não existe em {_grupo}.");
            _linhaAtual = lineNum;
        }

        protected T Ler<T>([CallerMemberName] string nome = null) => ObjetoDoSap.Valor<T>(Atual, nome);

        protected void Gravar(object valor, [CallerMemberName] string nome = null) => Atual[nome] = valor;

        private List<Dictionary<string, object>> Linhas => _dono.Grupo(_grupo);

        private Dictionary<string, object> Atual
        {
            get
            {
                if (Linhas.Count == 0)
                    Linhas.Add(ValoresDoObjeto.NovaLinha());
                return Linhas[Math.Min(_linhaAtual, Linhas.Count - 1)];
            }
        }
    }
}
