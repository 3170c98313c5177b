// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): what
// the stand-in's business objects share. An object holds the values of its header and of its line
// groups by the DI API's names, as its properties set them or as Browser.ReadXml gives them (the
// header group, or else the first one, for the header; every other group by its name for lines).
// Add keeps a copy in the session (ObjetosDaSessao) under a new key, numbered per type or taken from
// the object's own key field, which Company.GetNewObjectKey returns; GetByKey loads that copy (for a
// connected session, or else the object that the company's tables hold: LerDaEmpresa), Update replaces
// it (and writes the fields it changes back into those tables: GravarNaEmpresa), Cancel marks it
// cancelled and Remove drops it. For a connected session, Add of a
// payment, journal entry or deposit also writes the rows that SAP writes for it into the company's
// tables (Lancar), and the object takes their key; the other objects, and those of a session that never
// connected, are kept in the session only. Add refuses an object whose required field is empty, or one
// with a line that lacks what each line needs (a journal entry's: LinhasCompletas); the other calls
// refuse one not loaded. A refusal returns a non-zero code and sets the company's last error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace SAPbobsCOM
{
    internal abstract class ObjetoDoSap : DataBrowser
    {
        private const int Erro = -1;
        protected readonly Company Company;
        protected readonly Enum _tipo;
        private string _chave;

        /// <summary>
        /// The type is the object's (BoObjectTypes) or, for a service's object, the service's.
        /// </summary>
        protected ObjetoDoSap(Company company, Enum tipo)
        {
            Company = company;
            _tipo = tipo;
        }

        internal ValoresDoObjeto Valores { get; private set; } = new ValoresDoObjeto();

        /// <summary>
        /// The header group's name in the object's XML.
        /// </summary>
        protected abstract string Cabecalho { get; }

        /// <summary>
        /// The field that must be filled for Add: a header field, or "group.field" for a field of any
        /// of the group's lines.
        /// </summary>
        protected abstract string CampoObrigatorio { get; }

        /// <summary>
        /// The header field that holds the key: the object's own (a partner's CardCode), or else the
        /// one where Add writes the number it gives.
        /// </summary>
        protected virtual string CampoDaChave => "DocEntry";

        protected virtual bool ChaveDoProprioObjeto => false;

        /// <summary>
        /// Writes the rows of the object into the company's tables (BancoDaEmpresa) and gives the key
        /// they take; null, and nothing written, for an object that stays in the session.
        /// </summary>
        protected virtual int? Lancar() => null;

        /// <summary>
        /// Thrown by Lancar when the journal entry that it posts with the document fails (the
        /// company's last error): the document's Add fails with that error and writes nothing.
        /// </summary>
        protected class LancamentoRecusado : Exception
        {
        }

        /// <summary>
        /// The values that the company's tables hold for the key (the header and the line groups that
        /// the add-on reads), for GetByKey of an object that the session does not hold; null when there
        /// are none, and for the objects that stay in the session.
        /// </summary>
        protected virtual ValoresDoObjeto LerDaEmpresa(string chave) => null;

        /// <summary>
        /// Writes back into the company's rows of the object the fields that Update and Cancel change;
        /// called only for an object whose key is the company's (read by LerDaEmpresa or written by
        /// Lancar), not for one that the session numbered.
        /// </summary>
        protected virtual void GravarNaEmpresa() { }

        /// <summary>
        /// Whether each line holds what the object needs of every line (a journal entry's: an account
        /// or a partner); always, for the other objects, whose required line field one line holds.
        /// </summary>
        protected virtual bool LinhasCompletas() => true;

        public DataBrowser Browser => this;

        public UserFields UserFields => new CamposDeUsuario(() => Valores.Cabecalho);

        public int Add()
        {
            foreach (var grupo in Valores.Grupos.Values)
                grupo.RemoveAll(linha => linha.Values.All(Vazio));
            var partes = CampoObrigatorio.Split('.');
            var preenchido = partes.Length == 1
                ? Valores.Cabecalho.TryGetValue(partes[0], out var valor) && !Vazio(valor)
                : Valores.Grupos.TryGetValue(partes[0], out var linhas) && linhas.Any(linha => linha.TryGetValue(partes[1], out var valorDaLinha) && !Vazio(valorDaLinha));
            if (!preenchido || !LinhasCompletas())
                return SemCampoObrigatorio();

            if (!ChaveDoProprioObjeto)
            {
                int? lancado;
                try
                {
                    lancado = Company.Connected ? Lancar() : null;
                }
                catch (LancamentoRecusado)
                {
                    return Company.GetLastErrorCode();
                }
                Valores.NaEmpresa = lancado != null;
                Valores.Cabecalho[CampoDaChave] = lancado ?? ObjetosDaSessao.Da(Company).NovaChave(Tipo);
            }
            _chave = Texto(Valores.Cabecalho[CampoDaChave]);
            ObjetosDaSessao.Da(Company).Guardar(Tipo, _chave, Valores);
            Company.ChaveAdicionada(_chave);
            return Company.Fail(0, "");
        }

        public int Update()
        {
            if (_chave == null)
                return NaoCarregado();
            if (Company.Connected && Valores.NaEmpresa)
                GravarNaEmpresa();
            ObjetosDaSessao.Da(Company).Guardar(Tipo, _chave, Valores);
            return Company.Fail(0, "");
        }

        public virtual int Cancel()
        {
            Valores.Cabecalho["Cancelled"] = BoYesNoEnum.tYES;
            return Update();
        }

        public int Remove()
        {
            if (_chave == null || !ObjetosDaSessao.Da(Company).Remover(Tipo, _chave))
                return NaoCarregado();
            _chave = null;
            return Company.Fail(0, "");
        }

        protected bool Carregar(object chave)
        {
            var valores = ObjetosDaSessao.Da(Company).Obter(Tipo, Texto(chave));
            if (valores == null && Company.Connected && (valores = LerDaEmpresa(Texto(chave))) != null)
                valores.NaEmpresa = true;
            if (valores == null)
                return NaoEncontrado(chave);

            Valores = valores;
            _chave = Texto(chave);
            Company.Fail(0, "");
            return true;
        }

        protected T Ler<T>([CallerMemberName] string nome = null) => Valor<T>(Valores.Cabecalho, nome);

        protected void Gravar(object valor, [CallerMemberName] string nome = null) => Valores.Cabecalho[nome] = valor;

        /// <summary>
        /// A header field as it was set or read (null when not set).
        /// </summary>
        protected object Campo(string nome) => Campo(Valores.Cabecalho, nome);

        internal static object Campo(Dictionary<string, object> valores, string nome) => valores.TryGetValue(nome, out var valor) ? valor : null;

        /// <summary>
        /// The lines of a group, none when it is not set.
        /// </summary>
        protected List<Dictionary<string, object>> Linhas(string nome) =>
            Valores.Grupos.TryGetValue(nome, out var linhas) ? linhas : new List<Dictionary<string, object>>();

        /// <summary>
        /// The lines of a group; one not set yet starts with an empty line, or with none for the
        /// collections whose Add gives the new line.
        /// </summary>
        internal List<Dictionary<string, object>> Grupo(string nome, bool comLinhaVazia = true)
        {
            if (!Valores.Grupos.TryGetValue(nome, out var linhas))
                Valores.Grupos[nome] = linhas = comLinhaVazia
                    ? new List<Dictionary<string, object>> { ValoresDoObjeto.NovaLinha() }
                    : new List<Dictionary<string, object>>();
            return linhas;
        }

        /// <summary>
        /// Reads the XML of the DI API's form (BOM / BO / groups / row / one element a field) into
        /// the object: the header's fields over the ones it holds, each line group as it comes.
        /// </summary>
        public void ReadXml(string xml, int index)
        {
            var grupos = XDocument.Parse(xml).Descendants("BO").ElementAt(index).Elements().Where(e => e.Name.LocalName != "AdmInfo").ToList();
            var cabecalho = grupos.FirstOrDefault(g => g.Name.LocalName == Cabecalho) ?? grupos.FirstOrDefault();
            foreach (var grupo in grupos)
            {
                var linhas = grupo.Elements("row").Select(row => row.Elements().ToDictionary(campo => campo.Name.LocalName, campo => (object)campo.Value, StringComparer.OrdinalIgnoreCase)).ToList();
                if (grupo != cabecalho)
                    Valores.Grupos[grupo.Name.LocalName] = linhas;
                else
                    foreach (var campo in linhas.SelectMany(linha => linha))
                        Valores.Cabecalho[campo.Key] = campo.Value;
            }
        }

        public string GetAsXML()
        {
            XElement Grupo(string nome, IEnumerable<Dictionary<string, object>> linhas) =>
                new XElement(nome, linhas.Select(linha => new XElement("row", linha.Select(campo => new XElement(campo.Key, Texto(campo.Value))))));

            var bo = new XElement("BO", new XElement("AdmInfo", new XElement("Object", Convert.ToInt32(_tipo).ToString(CultureInfo.InvariantCulture))),
                Grupo(Cabecalho, new[] { Valores.Cabecalho }), Valores.Grupos.Select(grupo => Grupo(grupo.Key, grupo.Value)));
            return "<?xml version=\"1.0\" encoding=\"UTF-16\"?>" + new XElement("BOM", bo).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// A field of a header's or line's values (null when not set) as the property's type.
        /// </summary>
        internal static T Valor<T>(Dictionary<string, object> valores, string nome) =>
            (T)Converter(valores.TryGetValue(nome, out var valor) ? valor : null, typeof(T));

        /// <summary>
        /// A value as the property's type: the XML's texts are read as the DI API writes them (dates
        /// as yyyyMMdd, numbers in the invariant culture, enums by name); a name the enum has not is
        /// read as its first member.
        /// </summary>
        internal static object Converter(object valor, Type tipo)
        {
            if (valor == null || (valor is string vazio && vazio.Length == 0 && tipo != typeof(string)))
                return tipo.IsValueType ? Activator.CreateInstance(tipo) : null;
            if (tipo.IsInstanceOfType(valor))
                return valor;
            var texto = Texto(valor);
            if (tipo == typeof(string))
                return texto;
            if (tipo.IsEnum)
                return Enum.IsDefined(tipo, texto) || int.TryParse(texto, out _) ? Enum.Parse(tipo, texto) : Activator.CreateInstance(tipo);
            if (tipo == typeof(DateTime))
                return DateTime.TryParseExact(texto, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var data) ? data : DateTime.Parse(texto, CultureInfo.InvariantCulture);
            return Convert.ChangeType(texto, tipo, CultureInfo.InvariantCulture);
        }

        internal static string Texto(object valor) =>
            valor is DateTime data ? data.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : Convert.ToString(valor, CultureInfo.InvariantCulture);

        protected static bool Vazio(object valor) => string.IsNullOrWhiteSpace(Texto(valor)) || Texto(valor) == "0";

        private string Tipo => _tipo.ToString();

        protected int SemCampoObrigatorio() => Company.Fail(Erro, $"Campo obrigatório não informado: {CampoObrigatorio} ({_tipo}).");

        protected bool NaoEncontrado(object chave)
        {
            Company.Fail(Erro, $"{_tipo} {chave} não encontrado.");
            return false;
        }

        protected int NaoCarregado() => Company.Fail(Erro, $"Nenhum {_tipo} carregado.");
    }
}
