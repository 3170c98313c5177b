// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// a user table's definition, added, loaded and removed in the company's user metadata
// (MetadadosDeUsuario: for a connected session the table "@name" and its OUTB row in the company's
// database); removing a table removes its fields. Failures return a non-zero code and set the
// company's last error.
using System;

namespace SAPbobsCOM
{
    internal class UserTablesMDDaEmpresa : UserTablesMD
    {
        private const int Erro = -1;
        private readonly MetadadosDeUsuario _metadados;
        private readonly Func<int, string, int> _falhar;
        private string _carregada;

        internal UserTablesMDDaEmpresa(MetadadosDeUsuario metadados, Func<int, string, int> falhar)
        {
            _metadados = metadados;
            _falhar = falhar;
        }

        public string TableName { get; set; }

        public string TableDescription { get; set; }

        public int Add()
        {
            lock (_metadados)
            {
                if (string.IsNullOrEmpty(TableName))
                    return _falhar(Erro, "O nome da tabela de usuário é obrigatório.");
                if (_metadados.Tabelas.ContainsKey(TableName))
                    return _falhar(Erro, $"A tabela de usuário {TableName} já existe.");

                return MetadadosDeUsuario.Gravar(_falhar, () => _metadados.AdicionarTabela(TableName, TableDescription));
            }
        }

        public bool GetByKey(string TableName)
        {
            lock (_metadados)
            {
                if (TableName == null || !_metadados.Tabelas.TryGetValue(TableName, out var descricao))
                {
                    _falhar(Erro, $"Tabela de usuário {TableName} não encontrada.");
                    return false;
                }

                _carregada = TableName;
                this.TableName = TableName;
                TableDescription = descricao;
                return true;
            }
        }

        public int Remove()
        {
            lock (_metadados)
            {
                if (_carregada == null || !_metadados.Tabelas.ContainsKey(_carregada))
                    return _falhar(Erro, "Nenhuma tabela de usuário carregada para remover.");

                var resultado = MetadadosDeUsuario.Gravar(_falhar, () => _metadados.RemoverTabela(_carregada));
                _carregada = null;
                return resultado;
            }
        }
    }
}
