// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served):
// a user field's definition, added, loaded, changed and removed in the company's user metadata
// (MetadadosDeUsuario: for a connected session the column U_name of its table and its CUFD row in
// the company's database). Failures return a non-zero code and set the company's last error.
using System;

namespace SAPbobsCOM
{
    internal class UserFieldsMDDaEmpresa : UserFieldsMD
    {
        private const int Erro = -1;
        private readonly MetadadosDeUsuario _metadados;
        private readonly Func<int, string, int> _falhar;
        private CampoDeUsuario _carregado;
        private ValidValuesMDEmMemoria _valoresValidos = new ValidValuesMDEmMemoria();

        internal UserFieldsMDDaEmpresa(MetadadosDeUsuario metadados, Func<int, string, int> falhar)
        {
            _metadados = metadados;
            _falhar = falhar;
        }

        public string TableName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public BoFieldTypes Type { get; set; }

        public BoFldSubTypes SubType { get; set; }

        public int EditSize { get; set; }

        public BoYesNoEnum Mandatory { get; set; }

        public string LinkedTable { get; set; }

        public string DefaultValue { get; set; }

        public UDFLinkedSystemObjectTypesEnum LinkedSystemObject { get; set; }

        public ValidValuesMD ValidValues => _valoresValidos;

        public int Add()
        {
            lock (_metadados)
            {
                if (string.IsNullOrEmpty(TableName) || string.IsNullOrEmpty(Name))
                    return _falhar(Erro, "Tabela e nome do campo de usuário são obrigatórios.");
                if (_metadados.Campo(TableName, Name) != null)
                    return _falhar(Erro, $"O campo de usuário {Name} já existe na tabela {TableName}.");

                var campo = new CampoDeUsuario { Tabela = TableName };
                Copiar(campo);
                return MetadadosDeUsuario.Gravar(_falhar, () => _metadados.AdicionarCampo(campo));
            }
        }

        public bool GetByKey(string TableName, int FieldID)
        {
            lock (_metadados)
            {
                var campo = _metadados.Campo(TableName, FieldID);
                if (campo == null)
                {
                    _falhar(Erro, $"Campo de usuário {FieldID} não encontrado na tabela {TableName}.");
                    return false;
                }

                _carregado = campo;
                this.TableName = campo.Tabela;
                Name = campo.Nome;
                Description = campo.Descricao;
                Type = campo.Tipo;
                SubType = campo.SubTipo;
                EditSize = campo.Tamanho;
                Mandatory = campo.Obrigatorio;
                LinkedTable = campo.TabelaVinculada;
                DefaultValue = campo.ValorPadrao;
                LinkedSystemObject = campo.ObjetoVinculado;
                _valoresValidos = new ValidValuesMDEmMemoria();
                _valoresValidos.Carregar(campo.ValoresValidos);
                return true;
            }
        }

        public int Update()
        {
            lock (_metadados)
            {
                if (_carregado == null || !_metadados.Campos.Contains(_carregado))
                    return _falhar(Erro, "Nenhum campo de usuário carregado para alterar.");
                var outro = _metadados.Campo(TableName, Name);
                if (outro != null && outro != _carregado)
                    return _falhar(Erro, $"O campo de usuário {Name} já existe na tabela {TableName}.");

                var nomeAnterior = _carregado.Nome;
                var tipoAnterior = MetadadosDeUsuario.TipoDaColuna(_carregado);
                Copiar(_carregado);
                return MetadadosDeUsuario.Gravar(_falhar, () => _metadados.AlterarCampo(_carregado, nomeAnterior, tipoAnterior));
            }
        }

        public int Remove()
        {
            lock (_metadados)
            {
                if (_carregado == null || !_metadados.Campos.Contains(_carregado))
                    return _falhar(Erro, "Nenhum campo de usuário carregado para remover.");

                var resultado = MetadadosDeUsuario.Gravar(_falhar, () => _metadados.RemoverCampo(_carregado));
                _carregado = null;
                return resultado;
            }
        }

        private void Copiar(CampoDeUsuario campo)
        {
            campo.Nome = Name;
            campo.Descricao = Description;
            campo.Tipo = Type;
            campo.SubTipo = SubType;
            campo.Tamanho = EditSize;
            campo.Obrigatorio = Mandatory;
            campo.TabelaVinculada = LinkedTable;
            campo.ValorPadrao = DefaultValue;
            campo.ObjetoVinculado = LinkedSystemObject;
            campo.ValoresValidos = _valoresValidos.Valores();
        }
    }
}
