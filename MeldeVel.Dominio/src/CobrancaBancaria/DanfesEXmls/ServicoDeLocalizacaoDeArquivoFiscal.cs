/*
 * Finds fiscal files on disk and describes the variables that can appear in their name patterns.
 * In a directory path, period tokens such as {aaaa} or {mm} are replaced by parts of the
 * document's issue date. A file-name pattern is filled through the string-template service with
 * the document's allowed scalar properties, which are read by reflection. The result is stripped
 * of invalid file-name characters and searched as a prefix. The local company's settings decide
 * which document types supply variables, and the same set of types feeds the variable listing and
 * a preview built from fixed sample values.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.Arquivos;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public class ServicoDeLocalizacaoDeArquivoFiscal : IServicoDeLocalizacaoDeArquivoFiscal
    {
        /// <summary>
        /// A string property whose name contains this text, in any letter case, gets the sample
        /// access key in previews instead of the generic sample text.
        /// </summary>
        private const string MarcaDeChaveDeAcesso = "Chave";
        private const string ChaveDeAcessoIlustrativa = "35260812345678000199550010000012341234567890";
        private const string TextoIlustrativo = "123456";
        private const long NumeroIlustrativo = 123456;
        /// <summary>
        /// These are the origin labels shown in the variable list. Both ObtaVan software options
        /// use the same pair.
        /// </summary>
        private const string OrigemTaxPlusNfe = "TaxPlus NF-e/NFC-e";
        private const string OrigemTaxPlusNfse = "TaxPlus NFS-e";
        private const string OrigemT1Nfe = "T1 NF-e/NFC-e";
        private const string OrigemT1Nfse = "T1 NFS-e";
        private const string OrigemObtaVanNfe = "ObtaVan NF-e/NFC-e";
        private const string OrigemObtaVanNfse = "ObtaVan NFS-e";
        private static readonly decimal DecimalIlustrativo = 1234.56M;
        /// <summary>
        /// Each letter accepted in a period token maps to one .NET date specifier: year letters to
        /// y, month letters to M and day letters to d.
        /// </summary>
        private const string LetrasDeAno = "aAyY";
        private const string LetrasDeMes = "mM";
        private const string LetrasDeDia = "dD";
        /// <summary>
        /// Matches a braced token that starts with a date letter and then holds only date letters
        /// or the separators - _ . / \ and space. {aaaa-mm} matches, while a property token such as
        /// {DataEmissao} does not, because its other letters fall outside the set. Group 1 is the
        /// text inside the braces.
        /// </summary>
        private static readonly Regex VariaveisDePeriodo = new Regex(@"\{([dDmMaAyY][dDmMaAyY\-_./\\ ]*)\}", RegexOptions.Compiled);
        private static readonly char[] CaracteresInvalidosParaNome = Path.GetInvalidFileNameChars();

        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;

        public ServicoDeLocalizacaoDeArquivoFiscal(ITodasAsTemplateDeString todasAsTemplateDeString, IServicoDeInfraArquivo servicoDeInfraArquivo)
        {
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
        }

        /// <summary>
        /// A directory with no period token, including a null or blank one, comes back unchanged.
        /// When tokens exist but the date is null or MinValue, the result is empty, so callers
        /// never get a path with unreplaced tokens.
        /// </summary>
        public string ResolverDiretorio(string diretorio, DateTime? dataDoDocumentoFiscal)
        {
            if (!PossuiVariavelDePeriodo(diretorio))
                return diretorio;
            
            if (!PossuiDataValida(dataDoDocumentoFiscal))
                return string.Empty;

            var dataDeEmissao = dataDoDocumentoFiscal.HasValue ? dataDoDocumentoFiscal.Value.Date : DateTime.MinValue;
            return VariaveisDePeriodo.Replace(diretorio, ocorrencia => ObterValorDoPeriodo(ocorrencia.Groups[1].Value, dataDeEmissao));
        }

        private bool PossuiVariavelDePeriodo(string diretorio)
            => !string.IsNullOrWhiteSpace(diretorio) && VariaveisDePeriodo.IsMatch(diretorio);

        /// <summary>
        /// The pattern is filled with the document's values, and the file service is asked for
        /// names that start with the result and end with the extension. For example, pattern
        /// {Numero} with Numero 42 and extension .xml searches 42*.xml. The first hit is returned,
        /// or empty when nothing is found or the directory, pattern or resolved name is blank.
        /// </summary>
        public string LocalizarPorPadrao(string diretorio, string padrao, string extensao, object documentoFiscal)
        {
            if (string.IsNullOrWhiteSpace(diretorio) || string.IsNullOrWhiteSpace(padrao))
                return string.Empty;

            var nomeDoArquivo = ResolverPadrao(padrao, documentoFiscal);
            if (string.IsNullOrWhiteSpace(nomeDoArquivo))
                return string.Empty;

            var arquivosLocalizados = _servicoDeInfraArquivo.BuscarArquivosPorPadrao(diretorio, nomeDoArquivo + "*" + extensao);
            return arquivosLocalizados.FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// The allowed properties come from the document's runtime type, and a null document gives
        /// an empty dictionary. The allow-list is keyed by exact type, so an instance of an
        /// unlisted type, a subclass included, yields no values.
        /// </summary>
        private Dictionary<string, object> ObterValoresDasVariaveis(object documentoFiscal)
        {
            var valoresDasVariaveis = new Dictionary<string, object>();
            if (documentoFiscal == null)
                return valoresDasVariaveis;

            foreach (var propriedade in ObterPropriedadesEscalares(documentoFiscal.GetType()))
            {
                valoresDasVariaveis[propriedade.Name] = propriedade.GetValue(documentoFiscal);
            }

            return valoresDasVariaveis;
        }

        /// <summary>
        /// A property name found on several enabled types is listed once per origin. Tipo holds the
        /// underlying type name, so a DateTime? property shows as DateTime.
        /// </summary>
        public List<VariavelDeArquivoFiscal> ObterVariaveisDisponiveis(EmpresaLocal empresaLocal)
        {
            return ObterCorrelacoesHabilitadas(empresaLocal)
                .SelectMany(correlacao => ObterPropriedadesEscalares(correlacao.Tipo)
                    .Select(propriedade => new VariavelDeArquivoFiscal()
                    {
                        Origem = correlacao.Origem,
                        Nome = propriedade.Name,
                        Variavel = "{" + propriedade.Name + "}",
                        Tipo = ObterTipoEfetivo(propriedade.PropertyType).Name
                    }))
                .OrderBy(variavel => variavel.Origem)
                .ThenBy(variavel => variavel.Nome)
                .ToList();
        }

        /// <summary>
        /// Only types matching the given fiscal model contribute sample values, so an NFS-e pattern
        /// is not previewed with NF-e properties.
        /// </summary>
        public string ObterPreviaDoPadrao(string padrao, EmpresaLocal empresaLocal, ModeloFiscalDeArquivoEnum modeloFiscal)
        {
            if (string.IsNullOrWhiteSpace(padrao))
                return string.Empty;

            var valoresIlustrativos = ObterValoresIlustrativos(empresaLocal, modeloFiscal);
            return RemoverCaracteresInvalidos(_todasAsTemplateDeString.ObterTemplateDaString(valoresIlustrativos, padrao));
        }

        private string ResolverPadrao(string padrao, object documentoFiscal)
        {
            var valoresDasVariaveis = ObterValoresDasVariaveis(documentoFiscal);
            return RemoverCaracteresInvalidos(_todasAsTemplateDeString.ObterTemplateDaString(valoresDasVariaveis, padrao));
        }

        private static Dictionary<string, object> ObterValoresIlustrativos(EmpresaLocal empresaLocal, ModeloFiscalDeArquivoEnum modeloFiscal)
        {
            var valores = new Dictionary<string, object>();
            // When correlations for the same model share a property name, the later one overwrites
            // the earlier value.
            var propriedades = ObterCorrelacoesHabilitadas(empresaLocal)
                .Where(correlacao => correlacao.ModeloFiscal == modeloFiscal)
                .SelectMany(correlacao => ObterPropriedadesEscalares(correlacao.Tipo));

            foreach (var propriedade in propriedades)
            {
                valores[propriedade.Name] = ObterValorIlustrativo(propriedade);
            }

            return valores;
        }

        /// <summary>
        /// A null company enables nothing. Otherwise the third-party flag picks either the
        /// third-party list or the TaxPlus list, never both.
        /// </summary>
        private static List<CorrelacaoDeArquivoFiscal> ObterCorrelacoesHabilitadas(EmpresaLocal empresaLocal)
        {
            if (empresaLocal == null)
                return new List<CorrelacaoDeArquivoFiscal>();

            return empresaLocal.UsarNfeTerceiro
                ? ObterCorrelacoesDeSoftwareTerceiro(empresaLocal.SoftwareTerceiroNfeEnum)
                : ObterCorrelacoesDeTaxPlus(empresaLocal);
        }

        /// <summary>
        /// The NF-e and NFS-e flags are checked independently, so the list can hold none, one or
        /// both types.
        /// </summary>
        private static List<CorrelacaoDeArquivoFiscal> ObterCorrelacoesDeTaxPlus(EmpresaLocal empresaLocal)
        {
            var correlacoes = new List<CorrelacaoDeArquivoFiscal>();
            if (empresaLocal.UsaTaxNfe)
                correlacoes.Add(new CorrelacaoDeArquivoFiscal(OrigemTaxPlusNfe, ModeloFiscalDeArquivoEnum.Nfe, typeof(InvoiceProcesso)));

            if (empresaLocal.UsaTaxNfse)
                correlacoes.Add(new CorrelacaoDeArquivoFiscal(OrigemTaxPlusNfse, ModeloFiscalDeArquivoEnum.Nfse, typeof(TaxOneDocumento)));

            return correlacoes;
        }

        /// <summary>
        /// Unknown or unset software values give an empty list, which means no variables and no
        /// preview values.
        /// </summary>
        private static List<CorrelacaoDeArquivoFiscal> ObterCorrelacoesDeSoftwareTerceiro(TipoSoftwareTerceiroNfeEnum softwareTerceiro)
        {
            switch (softwareTerceiro)
            {
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1:
                    return new List<CorrelacaoDeArquivoFiscal>
                    {
                        new CorrelacaoDeArquivoFiscal(OrigemT1Nfe, ModeloFiscalDeArquivoEnum.Nfe, typeof(NfeTerceiro)),
                        new CorrelacaoDeArquivoFiscal(OrigemT1Nfse, ModeloFiscalDeArquivoEnum.Nfse, typeof(NfseTerceiro))
                    };
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFeNfse:
                    return new List<CorrelacaoDeArquivoFiscal>
                    {
                        new CorrelacaoDeArquivoFiscal(OrigemObtaVanNfe, ModeloFiscalDeArquivoEnum.Nfe, typeof(NfeTerceiro)),
                        new CorrelacaoDeArquivoFiscal(OrigemObtaVanNfse, ModeloFiscalDeArquivoEnum.Nfse, typeof(NfseTerceiro))
                    };
                case TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroObtaVanNFe:
                    return new List<CorrelacaoDeArquivoFiscal>
                    {
                        new CorrelacaoDeArquivoFiscal(OrigemObtaVanNfe, ModeloFiscalDeArquivoEnum.Nfe, typeof(NfeTerceiro))
                    };
                default:
                    return new List<CorrelacaoDeArquivoFiscal>();
            }
        }

        /// <summary>
        /// The sample is chosen by effective type: today's date, false, 1234.56, 123456 converted
        /// to int or long, or text based on the name. Any other scalar, such as an enum or a
        /// double, gets its default through Activator, which for an enum is its zero value.
        /// </summary>
        private static object ObterValorIlustrativo(PropertyInfo propriedade)
        {
            var tipoDaPropriedade = ObterTipoEfetivo(propriedade.PropertyType);
            if (tipoDaPropriedade == typeof(DateTime))
                return DateTime.Today;
            if (tipoDaPropriedade == typeof(bool))
                return false;
            if (tipoDaPropriedade == typeof(decimal))
                return DecimalIlustrativo;
            if (tipoDaPropriedade == typeof(int) || tipoDaPropriedade == typeof(long))
                return Convert.ChangeType(NumeroIlustrativo, tipoDaPropriedade, CultureInfo.InvariantCulture);
            if (tipoDaPropriedade == typeof(string))
                return ObterTextoIlustrativo(propriedade);

            return Activator.CreateInstance(tipoDaPropriedade);
        }

        private static string ObterTextoIlustrativo(PropertyInfo propriedade) =>
            propriedade.Name.IndexOf(MarcaDeChaveDeAcesso, StringComparison.OrdinalIgnoreCase) >= 0
                ? ChaveDeAcessoIlustrativa
                : TextoIlustrativo;

        /// <summary>
        /// DateTime.MinValue counts as no date, the same as null.
        /// </summary>
        private static bool PossuiDataValida(DateTime? dataDoDocumentoFiscal)
            => dataDoDocumentoFiscal.HasValue && dataDoDocumentoFiscal.Value != DateTime.MinValue;

        private static string ObterValorDoPeriodo(string variavel, DateTime dataDeEmissao)
            => dataDeEmissao.ToString(ObterFormatoDeData(variavel), CultureInfo.InvariantCulture);

        /// <summary>
        /// A lone specifier gets a % prefix, because a one-letter format such as d would otherwise
        /// be read as a standard format rather than the day number. For example, {aaaa-mm} becomes
        /// yyyy\-MM: a four-digit year, a dash and a two-digit month.
        /// </summary>
        private static string ObterFormatoDeData(string variavel)
        {
            var formatoDeData = string.Concat(variavel.Select(ConverterParaEspecificadorDeData));
            return formatoDeData.Length == 1 ? "%" + formatoDeData : formatoDeData;
        }

        /// <summary>
        /// Any character that is not a date letter is escaped with a backslash, so it is copied
        /// literally into the output.
        /// </summary>
        private static string ConverterParaEspecificadorDeData(char letra)
        {
            if (LetrasDeAno.IndexOf(letra) >= 0)
                return "y";
            if (LetrasDeMes.IndexOf(letra) >= 0)
                return "M";
            return LetrasDeDia.IndexOf(letra) >= 0 ? "d" : "\\" + letra;
        }

        /// <summary>
        /// A property qualifies only when it is public, instance-level, readable, scalar and
        /// allowed for exactly this type.
        /// </summary>
        private static List<PropertyInfo> ObterPropriedadesEscalares(Type tipoDeCorrelacao)
        {
            return tipoDeCorrelacao.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(propriedade => propriedade.CanRead)
                .Where(propriedade => EhEscalar(propriedade.PropertyType))
                .Where(propriedade => VariaveisPermitidasDeArquivoFiscal.EhPermitida(tipoDeCorrelacao, propriedade.Name))
                .ToList();
        }

        /// <summary>
        /// Nullable wrappers are unwrapped first. IsPrimitive covers bool, char and the built-in
        /// numeric types but not decimal, which is why decimal is checked separately. Types such as
        /// Guid or DateTimeOffset are not accepted.
        /// </summary>
        private static bool EhEscalar(Type tipoDaPropriedade)
        {
            var tipoEfetivo = ObterTipoEfetivo(tipoDaPropriedade);
            return tipoEfetivo.IsPrimitive
                || tipoEfetivo.IsEnum
                || tipoEfetivo == typeof(string)
                || tipoEfetivo == typeof(decimal)
                || tipoEfetivo == typeof(DateTime);
        }

        private static Type ObterTipoEfetivo(Type tipoDaPropriedade)
            => Nullable.GetUnderlyingType(tipoDaPropriedade) ?? tipoDaPropriedade;

        /// <summary>
        /// Every character the platform rejects in file names is dropped, path separators among
        /// them, so a resolved pattern cannot reach into a subfolder. Null or empty input is
        /// returned unchanged.
        /// </summary>
        private static string RemoverCaracteresInvalidos(string nomeDoArquivo)
        {
            if (string.IsNullOrEmpty(nomeDoArquivo))
                return nomeDoArquivo;

            return new string(nomeDoArquivo
                .Where(caractere => !CaracteresInvalidosParaNome.Contains(caractere))
                .ToArray());
        }
    }
}
