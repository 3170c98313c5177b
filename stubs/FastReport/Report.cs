// Stand-in for FastReport's Report (the report renderer is not served here): loads a .frx
// template's pages and named objects, keeps the registered lists and, on Prepare, turns their
// rows into plain text lines that the exports write out. No layout engine stands behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FastReport.Data;

namespace FastReport
{
    /// <summary>
    /// Unlike FastReport, Load keeps only ReportPage elements, PictureObject elements, and elements
    /// having both Name and Left, and Save writes back only their bounds. Prepare lays nothing out.
    /// It only turns each row of enabled sources into a text line, and it returns true whenever a
    /// page exists. RegisterData ignores its flags and nesting level and replaces a source with the
    /// same name. Dispose only clears the data sources.
    /// </summary>
    public class Report : Base, IDisposable
    {
        private XDocument _modelo = new XDocument(new XElement("Report"));
        private readonly List<DataSourceBase> _fontesDeDados = new List<DataSourceBase>();
        private readonly List<Base> _objetos = new List<Base>();

        public Report()
        {
            Report = this;
        }

        public List<ReportPage> Pages { get; } = new List<ReportPage>();
        internal List<string> LinhasPreparadas { get; } = new List<string>();

        public void Load(Stream stream)
        {
            _modelo = XDocument.Load(stream);
            Pages.Clear();
            _objetos.Clear();
            foreach (var elemento in _modelo.Descendants())
            {
                Base objeto;
                if (elemento.Name.LocalName == "ReportPage")
                {
                    var pagina = new ReportPage();
                    pagina.PaperWidth = Numero(elemento, "PaperWidth", pagina.PaperWidth);
                    pagina.PaperHeight = Numero(elemento, "PaperHeight", pagina.PaperHeight);
                    pagina.LeftMargin = Numero(elemento, "LeftMargin", pagina.LeftMargin);
                    pagina.TopMargin = Numero(elemento, "TopMargin", pagina.TopMargin);
                    pagina.RightMargin = Numero(elemento, "RightMargin", pagina.RightMargin);
                    pagina.BottomMargin = Numero(elemento, "BottomMargin", pagina.BottomMargin);
                    Pages.Add(pagina);
                    objeto = pagina;
                }
                else if (elemento.Name.LocalName == "PictureObject")
                    objeto = new PictureObject();
                else if (elemento.Attribute("Name") != null && elemento.Attribute("Left") != null)
                    objeto = new ReportComponentBase();
                else
                    continue;

                objeto.Name = (string)elemento.Attribute("Name");
                objeto.Elemento = elemento;
                if (objeto is ReportComponentBase componente)
                    componente.Bounds = new System.Drawing.RectangleF(Numero(elemento, "Left", 0), Numero(elemento, "Top", 0),
                        Numero(elemento, "Width", 0), Numero(elemento, "Height", 0));
                _objetos.Add(objeto);
            }
        }

        public void Save(string fileName)
        {
            foreach (var componente in _objetos.OfType<ReportComponentBase>().Where(c => c.Elemento != null))
            {
                componente.Elemento.SetAttributeValue("Left", componente.Bounds.X.ToString(CultureInfo.InvariantCulture));
                componente.Elemento.SetAttributeValue("Top", componente.Bounds.Y.ToString(CultureInfo.InvariantCulture));
                componente.Elemento.SetAttributeValue("Width", componente.Bounds.Width.ToString(CultureInfo.InvariantCulture));
                componente.Elemento.SetAttributeValue("Height", componente.Bounds.Height.ToString(CultureInfo.InvariantCulture));
            }
            _modelo.Save(fileName);
        }

        public void RegisterData(IEnumerable data, string name) => RegisterData(data, name, BOConverterFlags.None, 1);

        public void RegisterData(IEnumerable data, string name, BOConverterFlags flags, int maxNestingLevel)
        {
            _fontesDeDados.RemoveAll(d => d.Name == name);
            _fontesDeDados.Add(new DataSourceBase { Name = name, Linhas = data.Cast<object>().ToList() });
        }

        public DataSourceBase GetDataSource(string alias) => _fontesDeDados.FirstOrDefault(d => d.Name == alias);

        public Base FindObject(string name) => _objetos.FirstOrDefault(o => o.Name == name);

        /// <summary>
        /// Writes one line per row of each enabled data source: the source name, then each simple
        /// property as name=value.
        /// </summary>
        public bool Prepare()
        {
            LinhasPreparadas.Clear();
            foreach (var fonte in _fontesDeDados.Where(d => d.Enabled))
                foreach (var linha in fonte.Linhas.Where(l => l != null))
                {
                    var valores = linha.GetType().GetProperties()
                        .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && EhSimples(p.PropertyType))
                        .Select(p => $"{p.Name}={Convert.ToString(p.GetValue(linha), CultureInfo.CurrentCulture)}");
                    LinhasPreparadas.Add($"{fonte.Name}: {string.Join("; ", valores)}");
                }
            return Pages.Count > 0;
        }

        public void Dispose()
        {
            _fontesDeDados.Clear();
        }

        private static bool EhSimples(Type tipo)
        {
            tipo = Nullable.GetUnderlyingType(tipo) ?? tipo;
            return tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(string) || tipo == typeof(decimal) || tipo == typeof(DateTime);
        }

        private static float Numero(XElement elemento, string atributo, float padrao)
        {
            var valor = (string)elemento.Attribute(atributo);
            return float.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out var numero) ? numero : padrao;
        }
    }
}
